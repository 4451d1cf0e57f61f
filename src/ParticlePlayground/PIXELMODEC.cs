/*
 * Two pixel sampling modes: Bilinear, the zero default, or Pixel32.
 */
namespace ParticlePlayground {
	// Editor
	public enum PIXELMODEC {
		Bilinear,
		Pixel32
	}

}
