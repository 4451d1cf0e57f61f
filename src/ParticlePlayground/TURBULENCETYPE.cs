/*
 * Turbulence noise choice: none, simplex, or Perlin, with None as default.
 */
namespace ParticlePlayground {
	public enum TURBULENCETYPE {
		None,
		Simplex,
		Perlin
	}

}
