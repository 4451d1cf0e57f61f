/*
 * Selects 3D or 2D physics for collisions, with Physics3D as the zero default.
 */
namespace ParticlePlayground {
	// Emitter
	public enum COLLISIONTYPEC {
		Physics3D,
		Physics2D
	}

}
