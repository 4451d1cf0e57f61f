/*
 * Three easing curves: linear at zero, then ease in and ease out.
 */
namespace ParticlePlayground {
	public enum TRANSITIONTYPEC {
		Linear,
		EaseIn,
		EaseOut
	}

}
