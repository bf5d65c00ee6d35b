// Stand-in for Unity's AudioSource, Animator and Renderer components (engine not available here)
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;
		bool m_Playing;
		float m_StartTime;

		// Playing from Play until Stop; a non-looping clip ends after its length (a blank clip with the frame it started in).
		public bool isPlaying {
			get { return m_Playing && (loop || Time.time - m_StartTime < clip.length || Time.time == m_StartTime); }
		}

		public void Play()
		{
			m_Playing = clip != null;
			m_StartTime = Time.time;
		}

		public void Stop() { m_Playing = false; }
	}

	public class Animator : Behaviour
	{
		public List<string> triggers = new List<string>();	// every SetTrigger, in order

		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[0];
	}
}
