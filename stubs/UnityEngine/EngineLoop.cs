// Stand-in only: the engine's player loop, driven by the host (frames, fixed steps, invokes, coroutines, destroys).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class InvokeEntry { public MonoBehaviour m_owner; public string m_name; public double m_when; public float m_repeat; }

		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> s_routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
		static int s_loopFrame;
		static string s_pendingLevel;
		static AsyncOperation s_pendingOp;

		// How many frames an asynchronous level load takes, the frame that asked for it included.
		internal const int AsyncLoadFrames = 5;

		// Called with the level's name after Application.LoadLevel ended the old scene: the host lays out the new one.
		public static Action<string> LevelLoaded;

		// Runs one frame of the given length in seconds.
		public static void Frame(float seconds)
		{
			s_loopFrame++;
			Time.s_realtime += seconds;
			Time.s_deltaTime = seconds * Time.timeScale;
			double target = Time.s_time + Time.s_deltaTime;
			// Unlike Unity, no Time.maximumDeltaTime cap applies, so a long frame runs every fixed
			// step it spans: a 0.1 s frame at the default 0.02 s runs five FixedUpdate passes.
			while (Time.s_fixedTime + Time.fixedDeltaTime <= target + 1e-6)
			{
				Time.s_fixedTime += Time.fixedDeltaTime;
				Time.s_inFixed = true;
				StartPass();
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.s_inFixed = false;
			}
			Time.s_time = target;
			Time.s_deltaTime = seconds * Time.timeScale;
			StartPass();
			Each("Update");
			RunInvokes();
			RunRoutines();
			Each("LateUpdate");
			Animation.AdvanceAll(Time.deltaTime);
			AudioSource.AdvanceAll(seconds);
			RunDestroys();
			// Unlike Unity, where load time depends on the scene, a load ends after a fixed number
			// of frame ends. LoadLevel asks for 0 frames and so finishes at the end of the frame
			// that called it. LoadLevelAsync asks for 5, so if it is called in frame N it finishes
			// at the end of frame N+4.
			if (s_pendingLevel != null && ++s_pendingOp.m_framesLoaded >= s_pendingOp.m_framesToLoad) FinishLevelLoad();
			Input.EndFrame();
		}

		// Runs frames of 1/60 s for the given time.
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds * 60f));
			for (int i = 0; i < frames; i++) Frame(1f / 60f);
		}

		// Empties the scene (kept objects too) and resets time, input, player prefs and the loaded level.
		public static void Clear()
		{
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null) DestroyNow(go, true);
			GameObject.s_all.Clear();
			s_behaviours.Clear(); s_invokes.Clear(); s_routines.Clear(); s_destroys.Clear();
			s_pendingLevel = null; s_pendingOp = null;
			Physics.Reset();
			AudioSource.s_sources.Clear();
			Animation.s_all.Clear();
			Time.Reset();
			Input.EndFrame();
			PlayerPrefs.DeleteAll();
			Application.s_loadedLevelName = "";
			LevelLoaded = null;
		}

		internal static void Register(MonoBehaviour b) { if (!b.m_registered) { b.m_registered = true; s_behaviours.Add(b); } }

		static bool Runs(MonoBehaviour b) { return !b.m_destroyed && b.enabled && b.m_enableDone && b.gameObject.Running; }

		static void StartPass()
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (b.m_started || !Runs(b)) continue;
				b.m_started = true;
				object r;
				if (Messages.Call(b, "Start", null, out r) && r is IEnumerator && Runs(b)) b.StartCoroutine((IEnumerator)r);
			}
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
				if (b.m_started && Runs(b)) Messages.Call(b, message);
		}

		internal static void AddInvoke(MonoBehaviour b, string name, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { m_owner = b, m_name = name, m_when = Time.s_time + time, m_repeat = repeat });
		}
		internal static void CancelInvokes(MonoBehaviour b, string name)
		{
			s_invokes.RemoveAll(e => e.m_owner == (object)b && (name == null || e.m_name == name));
		}
		internal static bool IsInvoking(MonoBehaviour b, string name)
		{
			return s_invokes.Exists(e => e.m_owner == (object)b && (name == null || e.m_name == name));
		}
		static void RunInvokes()
		{
			for (int guard = 0; guard < 1000; guard++)
			{
				InvokeEntry next = null;
				foreach (InvokeEntry e in s_invokes)
					if (e.m_when <= Time.s_time + 1e-6 && (next == null || e.m_when < next.m_when)) next = e;
				if (next == null) return;
				if (next.m_owner.m_destroyed) { s_invokes.Remove(next); continue; }
				if (next.m_repeat > 0f) next.m_when += next.m_repeat;
				else if (next.m_repeat == 0f) next.m_when = Time.s_time + 1e-3;
				else s_invokes.Remove(next);
				Messages.Call(next.m_owner, next.m_name);
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
			c.m_stack.Push(routine);
			s_routines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_routines)
				if (c.m_owner == (object)owner && which(c)) c.m_done = true;
		}
		static void RunRoutines()
		{
			foreach (Coroutine c in s_routines.ToArray())
			{
				if (c.m_done || c.m_owner.m_destroyed || c.m_steppedFrame == s_loopFrame) continue;
				object w = c.m_wait;
				if (w is WaitForSeconds && Time.s_time + 1e-6 < c.m_waitUntil) continue;
				if (w is AsyncOperation && !((AsyncOperation)w).isDone) continue;
				if (w is Coroutine && !((Coroutine)w).m_done) continue;
				Step(c);
			}
			s_routines.RemoveAll(c => c.m_done || c.m_owner.m_destroyed);
		}
		static void Step(Coroutine c)
		{
			c.m_steppedFrame = s_loopFrame;
			while (!c.m_done)
			{
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.m_done = true; return; }
				if (!more)
				{
					c.m_stack.Pop();
					if (c.m_stack.Count > 0) continue;
					c.m_done = true;
					// Whoever waited on this one goes on at once.
					foreach (Coroutine waiter in s_routines.ToArray())
						if (waiter.m_wait == c && !waiter.m_done) Step(waiter);
					return;
				}
				object w = top.Current;
				if (w is IEnumerator) { c.m_stack.Push((IEnumerator)w); continue; }
				c.m_wait = w;
				if (w is WaitForSeconds) c.m_waitUntil = Time.s_time + ((WaitForSeconds)w).m_Seconds;
				return;
			}
		}

		internal static void ScheduleDestroy(Object obj, double when)
		{
			s_destroys.Add(new KeyValuePair<Object, double>(obj, when));
		}
		static void RunDestroys()
		{
			List<KeyValuePair<Object, double>> due = s_destroys.FindAll(d => d.Value <= Time.s_time + 1e-6);
			s_destroys.RemoveAll(d => d.Value <= Time.s_time + 1e-6);
			foreach (KeyValuePair<Object, double> d in due)
				if (!d.Key.m_destroyed) DestroyNow(d.Key, false);
		}
		internal static void DestroyNow(Object obj, bool immediate)
		{
			GameObject go = obj as GameObject;
			if (go != null) { DestroyObject(go); return; }
			Component c = obj as Component;
			if (c == null) { obj.m_destroyed = true; return; }
			if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			c.Sleep();
			c.OnDestroyed();
			c.m_destroyed = true;
			c.gameObject.m_components.Remove(c);
		}
		static void DestroyObject(GameObject go)
		{
			if (go.m_destroyed) return;
			go.Deactivate();
			DestroyTree(go);
			Transform t = go.transform;
			if (t.m_parent != null) t.m_parent.m_children.Remove(t);
			t.m_parent = null;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed) continue;
				c.OnDestroyed();
				c.m_destroyed = true;
			}
			foreach (Transform child in go.transform.m_children.ToArray()) DestroyTree(child.gameObject);
			go.m_destroyed = true;
			GameObject.s_all.Remove(go);
		}

		internal static AsyncOperation LoadLevel(string name, int frames)
		{
			s_pendingLevel = name;
			s_pendingOp = new AsyncOperation { m_framesToLoad = frames };
			return s_pendingOp;
		}
		static void FinishLevelLoad()
		{
			string name = s_pendingLevel;
			AsyncOperation op = s_pendingOp;
			s_pendingLevel = null; s_pendingOp = null;
			foreach (GameObject go in GameObject.s_all.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null && !go.m_keepOnLoad && !go.m_isPrefab) DestroyNow(go, false);
			Application.s_loadedLevelName = name;
			op.m_done = true;
			if (LevelLoaded != null) LevelLoaded(name);
		}
	}

	public static class Time
	{
		internal static double s_time, s_fixedTime, s_realtime;
		internal static float s_deltaTime;
		internal static bool s_inFixed;

		public static float time { get { return (float)(s_inFixed ? s_fixedTime : s_time); } }
		public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }

		internal static void Reset()
		{
			s_time = s_fixedTime = s_realtime = 0;
			s_deltaTime = 0f;
			s_inFixed = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}
}
