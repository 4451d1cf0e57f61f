/*
 * Selects whether a lerp affects position and color, position only, or color only.
 */
namespace ParticlePlayground {
	public enum LERPTYPEC {
		PositionColor,
		Position,
		Color
	}
}
