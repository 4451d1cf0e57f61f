/*
 * Seven particle source kinds, ranging from state and transform to paint and projection.
 */
using UnityEngine;

namespace ParticlePlayground {
	// Sources
	public enum SOURCEC {
		State,
		Transform,
		WorldObject,
		SkinnedWorldObject,
		Script,
		Paint,
		Projection
	}

}
