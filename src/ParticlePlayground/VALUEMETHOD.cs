/*
 * Picks either one constant value or a random value between two bounds.
 */
namespace ParticlePlayground {
	public enum VALUEMETHOD {
		Constant,
		RandomBetweenTwoValues
	}
}
