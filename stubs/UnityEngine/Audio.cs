// Stands in for the engine's audio: clips with a length, sources that play, loop and stop at the clip's end. Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int m_samples, m_frequency = 44100;

		public float length { get { return m_frequency > 0 ? (float)m_samples / m_frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { m_name = name, m_samples = lengthSamples, m_frequency = frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		internal static readonly List<AudioSource> s_sources = new List<AudioSource>();
		bool m_playing;
		float m_time;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		public float minDistance = 1f, maxDistance = 500f;

		public bool isPlaying { get { return m_playing; } }
		public float time { get { return m_time; } set { m_time = value; } }

		public void Play()
		{
			m_time = 0f;
			m_playing = clip != null;
			if (m_playing && !s_sources.Contains(this)) s_sources.Add(this);
		}
		public void Stop() { m_playing = false; m_time = 0f; }

		internal override void OnEnabled() { if (playOnAwake && clip != null) Play(); }
		internal override void OnDisabled() { Stop(); }
		internal override void OnCopied() { m_playing = false; m_time = 0f; }

		// Sound plays on real time, at its pitch; when not looping it stops by itself at the clip's end.
		internal static void AdvanceAll(float seconds)
		{
			foreach (AudioSource s in s_sources.ToArray())
			{
				if (s.m_destroyed || !s.m_playing || s.clip == null) { s_sources.Remove(s); if (!s.m_destroyed) s.m_playing = false; continue; }
				s.m_time += seconds * Mathf.Abs(s.pitch);
				float len = s.clip.length;
				if (s.m_time < len) continue;
				if (s.loop && len > 0f) s.m_time %= len;
				else { s.m_playing = false; s.m_time = 0f; s_sources.Remove(s); }
			}
		}
	}
}
