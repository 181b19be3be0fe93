// Stand-in for Unity's legacy ParticleEmitter: counts what it emits; nothing is drawn.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit;
		public bool enabled = true;
	}
}
