/*
 * Seven manipulator kinds, with None at zero as the default value.
 */
namespace ParticlePlayground {
	public enum MANIPULATORTYPEC {
		None,
		Attractor,
		AttractorGravitational,
		Repellent,
		Property,
		Combined,
		Vortex
	}

}
