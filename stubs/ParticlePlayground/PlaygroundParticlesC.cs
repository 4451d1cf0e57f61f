// Stand-in for Particle Playground (outside particle package): emission on or off, nothing drawn.
using UnityEngine;

namespace ParticlePlayground
{
	public class PlaygroundParticlesC : MonoBehaviour
	{
		public bool emit;

		public void Emit(bool setEmission)
		{
			emit = setEmission;
		}
	}

	/// <summary>A particle handed to event handlers.</summary>
	public class PlaygroundEventParticle
	{
	}
}
