/*
 * Fifteen manipulator property kinds with None at zero; values are positional, so inserting one
 * renumbers later names.
 */
namespace ParticlePlayground {
	public enum MANIPULATORPROPERTYTYPEC {
		None,
		Color,
		Velocity,
		AdditiveVelocity,
		Size,
		Target,
		Death,
		Attractor,
		Gravitational,
		Repellent,
		LifetimeColor,
		Vortex,
		MeshTarget,
		SkinnedMeshTarget,
		Turbulence
	}

}
