/*
 * Three property transition modes: none, lerp, or linear, with None as default.
 */
namespace ParticlePlayground {
	// Manipulator
	public enum MANIPULATORPROPERTYTRANSITIONC {
		None,
		Lerp,
		Linear
	}

}
