/*
 * Four event kinds: birth, death, collision, and time, with Birth at zero.
 */
namespace ParticlePlayground {
	public enum EVENTTYPEC {
		Birth,
		Death,
		Collision,
		Time
	}

}
