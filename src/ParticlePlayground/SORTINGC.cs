/*
 * Eight particle orderings, from scrambled and burst through nearest-neighbor to custom.
 */
namespace ParticlePlayground {
	// Sorting
	public enum SORTINGC {
		Scrambled,
		ScrambledLinear,
		Burst,
		Linear,
		Reversed,
		NearestNeighbor,
		NearestNeighborReversed,
        Custom
	}

}
