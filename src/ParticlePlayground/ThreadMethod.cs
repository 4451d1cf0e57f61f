/*
 * Four threading strategies, from no threads through per-system and shared to Automatic.
 */
namespace ParticlePlayground {
	public enum ThreadMethod {
		NoThreads,
		OnePerSystem,
		OneForAll,
		Automatic
	}

}
