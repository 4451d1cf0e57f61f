/*
 * Where an event goes: a target, event listeners, or both at once.
 */
namespace ParticlePlayground {
	public enum EVENTBROADCASTC {
		Target,
		EventListeners,
		Both
	}

}
