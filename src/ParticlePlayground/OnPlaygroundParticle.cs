/*
 * Callback signature that takes one PlaygroundEventParticle and returns nothing.
 */
namespace ParticlePlayground {
	public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);
}
