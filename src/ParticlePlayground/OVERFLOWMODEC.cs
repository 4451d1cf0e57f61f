/*
 * Three reference frames for overflow: source transform, world, or source point.
 */
namespace ParticlePlayground {
	public enum OVERFLOWMODEC {
		SourceTransform,
		World,
		SourcePoint
	}
}
