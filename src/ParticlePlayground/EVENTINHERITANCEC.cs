/*
 * Three origins an event can inherit from: user, particle, or source.
 */
namespace ParticlePlayground {
	public enum EVENTINHERITANCEC {
		User,
		Particle,
		Source
	}

}
