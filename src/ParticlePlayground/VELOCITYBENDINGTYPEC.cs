/*
 * Bends velocity relative to the source position or the particle's delta position.
 */
namespace ParticlePlayground {
	public enum VELOCITYBENDINGTYPEC {
		SourcePosition,
		ParticleDeltaPosition
	}
}
