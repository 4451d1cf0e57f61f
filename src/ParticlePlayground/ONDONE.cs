/*
 * Two outcomes when done: Inactivate, the zero default, or Destroy.
 */
namespace ParticlePlayground {
	public enum ONDONE {
		Inactivate,
		Destroy
	}
}
