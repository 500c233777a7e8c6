// Stand-in for the Unity engine: ParticleSystem (no particles are drawn; emitted ones are counted)
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool enableEmission = true;
		public int particleCount;
		public void Emit(int count) { particleCount += count; }
	}
}
