// Stand-in for Unity's particles (state only): the legacy ParticleEmitter and Particle, ParticleSystem.
namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position, velocity;
		public float energy, size;
		public Color color;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float minSize = 0.1f, minEnergy = 3f, minEmission = 50f;
		Particle[] ps = new Particle[0];

		public Particle[] particles { get { return (Particle[])ps.Clone(); } set { ps = (Particle[])value.Clone(); } }
		public int particleCount { get { return ps.Length; } }
		public void ClearParticles() { ps = new Particle[0]; }
		public void Emit() { Emit((int)minEmission); }
		public void Emit(int count)
		{
			int n = ps.Length;
			System.Array.Resize(ref ps, n + count);
			for (int i = n; i < ps.Length; i++)
				ps[i] = new Particle { position = transform.position, energy = minEnergy, size = minSize, color = Color.white };
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		/// <summary>
		/// Always 0 here, and Clear does nothing, while Unity counts and removes live particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		public void Clear() { }
	}
}
