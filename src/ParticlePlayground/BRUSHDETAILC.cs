/*
 * Four brush detail levels, from Perfect at zero down to Low at three.
 */
namespace ParticlePlayground {
	// Editor
	public enum BRUSHDETAILC {
		Perfect,
		High,
		Medium,
		Low
	}

}
