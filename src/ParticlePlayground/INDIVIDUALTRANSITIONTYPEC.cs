/*
 * The TRANSITIONTYPEC curves plus Inherit first, so each shared name sits one higher.
 */
namespace ParticlePlayground { 
	public enum INDIVIDUALTRANSITIONTYPEC {
		Inherit,
		Linear,
		EaseIn,
		EaseOut
	}

}
