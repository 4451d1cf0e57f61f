/*
 * Shares three names with SORTINGC, but Linear and Reversed have different numbers here.
 */
namespace ParticlePlayground {
	public enum TARGETSORTINGC {
		Scrambled,
		Linear,
		Reversed
	}

}
