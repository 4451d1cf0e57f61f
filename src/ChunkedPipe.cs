using UnityEngine;

/// <summary>
/// A themed tunnel segment with its own song. It begins and ends where its mesh does along z, on
/// the pipe's own x and y.
/// </summary>
public class ChunkedPipe : Pipe {

	public AudioClip Song;

	public override Vector3 EntryPoint {
		get { return new Vector3(PipeTransform.position.x, PipeTransform.position.y, GetPipeBeginZPosition()); }
	}

	public override Vector3 ExitPoint {
		get { return new Vector3(PipeTransform.position.x, PipeTransform.position.y, GetPipeEndZPosition()); }
	}
}
