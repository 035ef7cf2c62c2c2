// Stands in for the engine's GameObject: active flags, tag, layer, components, finding, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isPrefab;
		internal bool m_keepOnLoad;
		Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, false) { Activate(); }
		internal GameObject(string name, bool quiet)
		{
			m_name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			s_all.Add(this);
		}

		// Stand-in only: a prefab is kept out of the scene (it gets no messages) until Instantiate copies it in.
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name, false);
			go.m_isPrefab = true;
			return go;
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); } }
		internal bool IsLive { get { return !m_destroyed && !m_transform.root.gameObject.m_isPrefab; } }
		internal bool Running { get { return IsLive && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			if (value) { m_activeSelf = true; Activate(); }
			else { Deactivate(); m_activeSelf = false; }
		}
		/// <summary>
		/// Any tag gets a plain comparison here. Unity reports an error when the tag is not defined
		/// in the project.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		// Awake and OnEnable for everything that is now running in the scene.
		internal void Activate()
		{
			if (!Running) return;
			foreach (Component c in m_components.ToArray())
				if (c.m_gameObject == this && !c.m_destroyed) c.Wake();
			foreach (Transform t in m_transform.m_children.ToArray())
				if (t.gameObject.m_activeSelf && !m_destroyed) t.gameObject.Activate();
		}
		internal void Deactivate()
		{
			if (!Running) return;
			foreach (Component c in m_components.ToArray())
				if (!c.m_destroyed) c.Sleep();
			foreach (Transform t in m_transform.m_children.ToArray())
				if (t.gameObject.m_activeSelf) t.gameObject.Deactivate();
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_transform;
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent r = (RequireComponent)a;
				foreach (Type need in new Type[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			if (c is MonoBehaviour) Serializer.ApplyDefaults(c, type, 0);
			m_components.Add(c);
			c.Wake();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = FindType(className);
			if (t == null) { Debug.LogError("AddComponent: no class named " + className); return null; }
			return AddComponent(t);
		}

		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type found;
			if (s_types.TryGetValue(name, out found)) return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				if (found != null) break;
			}
			if (found != null) s_types[name] = found;
			return found;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> l = new List<Component>();
			Collect(type, includeInactive, l);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		void Collect(Type type, bool includeInactive, List<Component> l)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) l.Add(c);
			foreach (Transform t in m_transform.m_children)
				t.gameObject.Collect(type, includeInactive, l);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// Messages go to the behaviours even when the object is inactive, unlike Unity, which
		/// sends no messages to inactive objects.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in s_all)
			{
				if (!go.IsLive || !go.activeInHierarchy) continue;
				Transform t = go.m_transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == path[i]) { t = t.m_parent; i--; }
				if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that no live, active object carries gives null in this stub, whether or not it
			// is defined, unlike Unity, which throws for a tag that is not defined.
			return s_all.Find(go => go.IsLive && go.activeInHierarchy && go.tag == tag);
		}

		// The engine's legacy shortcuts.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	// Finds and calls the scripts' message methods (private too) by name.
	static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (s_cache.TryGetValue(key, out found)) return found;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1 && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() || SameParams(x, m))) l.Add(m);
			}
			found = l.ToArray();
			s_cache[key] = found;
			return found;
		}
		static bool SameParams(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		// Calls the method on one behaviour; true if it had one.
		internal static bool Call(MonoBehaviour b, string name, object arg, out object result)
		{
			result = null;
			MethodInfo[] ms = Find(b.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) { pick = m; break; }
			}
			if (pick == null) pick = Array.Find(ms, m => m.GetParameters().Length == 0);
			if (pick == null) pick = ms[0];
			object[] args = pick.GetParameters().Length == 1 ? new object[] { arg } : null;
			// As in the engine, an exception in a script is logged and the loop goes on.
			try { result = pick.Invoke(b, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}
		internal static bool Call(MonoBehaviour b, string name, object arg = null)
		{
			object r;
			return Call(b, name, arg, out r);
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.m_destroyed && Call(b, name, arg)) any = true;
			}
			return any;
		}
	}

	// What the engine's serializer gives a new script: empty arrays, lists and strings, new [Serializable] objects.
	static class Serializer
	{
		internal static void ApplyDefaults(object o, Type type, int depth)
		{
			if (depth > 7) return;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only public fields get defaults here, unlike Unity, which also serializes
					// private fields marked [SerializeField].
					if (!f.IsPublic || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(o);
					if (v == null)
					{
						if (ft == typeof(string)) f.SetValue(o, "");
						else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
						else if (Cloner.IsSerializableClass(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
						{
							v = Activator.CreateInstance(ft);
							f.SetValue(o, v);
						}
					}
					if (v != null && Cloner.IsSerializableClass(v.GetType())) ApplyDefaults(v, v.GetType(), depth + 1);
				}
			}
		}
	}
}
