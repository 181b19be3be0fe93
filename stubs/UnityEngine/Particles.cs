// Stand-in for Unity's legacy ParticleEmitter: counts what it emits; nothing is drawn.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit;
		public bool enabled = true;
		public float minEmission = 10f;
		public float maxEmission = 10f;
		internal int emitted;

		/// <summary>Emits a burst of between minEmission and maxEmission particles.</summary>
		public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }

		public void Emit(int count) { emitted += count; }

		public int particleCount { get { return emitted; } }
	}
}
