/*
 * Manipulator shape is a sphere or a box, with Sphere as the default.
 */
namespace ParticlePlayground {
	public enum MANIPULATORSHAPEC {
		Sphere,
		Box
	}

}
