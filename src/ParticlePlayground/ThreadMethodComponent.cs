/*
 * Component threading: inside particle calculation, one thread per system, or one for all.
 */
namespace ParticlePlayground {
	public enum ThreadMethodComponent {
		InsideParticleCalculation,
		OnePerSystem,
		OneForAll
	}

}
