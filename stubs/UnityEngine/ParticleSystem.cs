// Part of the stand-in for the Unity engine, written from the game's callers.
namespace UnityEngine
{
	/// <summary>Records whether it was told to play; emits nothing.</summary>
	public class ParticleSystem : Component
	{
		bool m_Playing;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = true;
		}
	}
}
