// Stands in for the engine's legacy Animation: named clips with lengths whose states advance with the loop (no pose is sampled).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's WrapMode also has Once and Clamp, both 1, which this stub lacks; a state whose
	/// resolved mode has no case here rewinds, stops and drops its weight at its end.
	/// </summary>
	public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		internal float m_length;
		public float length { get { return m_length; } }
		public WrapMode wrapMode;

		// Stand-in only: a named clip of the given length in seconds.
		public AnimationClip(string name, float length) { m_name = name; m_length = length; }
	}

	public sealed class AnimationState
	{
		internal Animation m_owner;
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		internal void Advance(float dt)
		{
			time += dt * speed;
			float len = length;
			WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : m_owner.wrapMode != WrapMode.Default ? m_owner.wrapMode : clip.wrapMode;
			bool past = speed >= 0f ? time >= len : time <= 0f;
			if (!past) return;
			switch (mode)
			{
				case WrapMode.Loop: time = len > 0f ? ((time % len) + len) % len : 0f; break;
				case WrapMode.PingPong: time = speed >= 0f ? 2f * len - time : -time; speed = -speed; break;
				case WrapMode.ClampForever: time = speed >= 0f ? len : 0f; break;
				default: time = 0f; enabled = false; weight = 0f; break;
			}
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		internal static readonly List<Animation> s_all = new List<Animation>();
		List<AnimationState> m_states = new List<AnimationState>();

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }
		public bool isPlaying { get { return m_states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public IEnumerator GetEnumerator() { return m_states.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(s => s.name == newName);
			m_states.Add(new AnimationState { m_owner = this, name = newName, clip = clip });
			if (this.clip == null) this.clip = clip;
		}

		public bool Play() { return clip != null && Play(StateName(clip)); }
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in m_states)
				if (s != state && s.layer == state.layer) Halt(s);
			state.enabled = true;
			state.weight = 1f;
			if (!s_all.Contains(this)) s_all.Add(this);
			return true;
		}
		public void Stop() { foreach (AnimationState s in m_states) Halt(s); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) Halt(s); }
		static void Halt(AnimationState s) { s.enabled = false; s.weight = 0f; s.time = 0f; }
		string StateName(AnimationClip c) { AnimationState s = m_states.Find(x => x.clip == c); return s != null ? s.name : c.name; }

		internal override void OnEnabled() { if (playAutomatically && clip != null) Play(); }
		internal override void OnCopied()
		{
			List<AnimationState> old = m_states;
			m_states = new List<AnimationState>();
			foreach (AnimationState s in old)
				m_states.Add(new AnimationState { m_owner = this, name = s.name, clip = s.clip, speed = s.speed, layer = s.layer, wrapMode = s.wrapMode });
		}

		// States play on scaled time while their object runs.
		internal static void AdvanceAll(float dt)
		{
			foreach (Animation a in s_all.ToArray())
			{
				if (a.m_destroyed || !a.isPlaying) { s_all.Remove(a); continue; }
				if (!a.enabled || !a.gameObject.Running) continue;
				foreach (AnimationState s in a.m_states.ToArray())
					if (s.enabled) s.Advance(dt);
			}
		}
	}

	public class Animator : Behaviour
	{
		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
	}
}
