/*
 * ThreadMethod's choices minus Automatic, preceded by Inherit at zero, so numbers shift.
 */
namespace ParticlePlayground {
	public enum ThreadMethodLocal {
		Inherit,
		NoThreads,
		OnePerSystem,
		OneForAll
	}

}
