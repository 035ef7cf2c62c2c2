// Stands in for the engine's Component, Behaviour and MonoBehaviour: the scripts' base classes and their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken, m_enableDone, m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		internal override string GetName() { return m_gameObject != null ? m_gameObject.name : m_name; }
		internal override void SetName(string value) { if (m_gameObject != null) m_gameObject.name = value; else m_name = value; }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Camera camera { get { return m_gameObject.camera; } }

		// Life cycle, driven by GameObject and EngineLoop.
		internal virtual bool IsEnabled { get { return true; } }
		internal void Wake()
		{
			if (m_destroyed || !m_gameObject.Running) return;
			if (!m_awoken) { m_awoken = true; OnAwake(); }
			if (m_destroyed || !m_gameObject.Running) return;
			if (IsEnabled && !m_enableDone) { m_enableDone = true; OnEnabled(); }
		}
		internal void Sleep(bool deactivating = true)
		{
			if (m_enableDone) { m_enableDone = false; OnDisabled(); }
			if (deactivating) OnDeactivated();
		}
		internal virtual void OnAwake() { }
		internal virtual void OnEnabled() { }
		internal virtual void OnDisabled() { }
		internal virtual void OnDeactivated() { }
		internal virtual void OnDestroyed() { }
		// After Instantiate copied the fields: drop what belongs to the original's run.
		internal virtual void OnCopied() { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_gameObject == null || !m_gameObject.Running) return;
				if (value) Wake(); else Sleep(false);
			}
		}
		internal override bool IsEnabled { get { return m_enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_registered;

		internal override void OnAwake() { Messages.Call(this, "Awake"); }
		internal override void OnEnabled() { EngineLoop.Register(this); Messages.Call(this, "OnEnable"); }
		internal override void OnDisabled() { Messages.Call(this, "OnDisable"); }
		internal override void OnDeactivated() { StopAllCoroutines(); }
		internal override void OnDestroyed()
		{
			StopAllCoroutines();
			CancelInvoke();
			if (m_awoken) Messages.Call(this, "OnDestroy");
		}

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartRoutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r;
			if (!Messages.Call(this, methodName, value, out r) || !(r is IEnumerator))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartRoutine((IEnumerator)r, methodName);
		}
		Coroutine StartRoutine(IEnumerator routine, string methodName)
		{
			if (!m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineLoop.StartRoutine(this, routine, methodName);
		}
		public void StopAllCoroutines() { EngineLoop.StopRoutines(this, c => true); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal double m_waitUntil;
		internal int m_steppedFrame = -1;
		internal bool m_done;
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}


	/// <summary>
	/// Unity's AsyncOperation also has allowSceneActivation and priority; this one only counts
	/// frames and finishes when the loop's frame count is reached.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal int m_framesLoaded, m_framesToLoad;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : m_framesToLoad > 0 ? (float)m_framesLoaded / m_framesToLoad : 0f; } }
	}
}
