/*
 * Three color sources: the source's own color, one lifetime color, or several.
 */
namespace ParticlePlayground {
	public enum COLORSOURCEC {
		Source,
		LifetimeColor,
		LifetimeColors
	}
}
