/*
 * Nine anchor points in row order, from TopLeft at zero to BottomRight at eight.
 */
namespace ParticlePlayground {
	public enum PLAYGROUNDORIGINC {
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

}
