// Stands in for the engine's Input, Touch, KeyCode and LayerMask (layers read from the project's settings list).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended = 3, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		static Touch[] s_touches = new Touch[0];
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		static Vector3 s_acceleration;

		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
		public static Vector3 acceleration { get { return s_acceleration; } }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		// Stand-in only: what the host feeds in for the next frame; cleared after it.
		public static void SetTouches(params Touch[] touches) { s_touches = touches ?? new Touch[0]; }
		public static void SetKeyDown(KeyCode key) { s_down.Add(key); }
		public static void SetAcceleration(Vector3 acceleration) { s_acceleration = acceleration; }

		internal static void EndFrame()
		{
			s_touches = new Touch[0];
			s_down.Clear();
			s_acceleration = Vector3.zero;
		}
	}

	public struct LayerMask
	{
		static string[] s_names;
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		// Layer names come from ProjectSettings/Layers.txt beside the build output ("<number> <name>" a line).
		static string[] Names
		{
			get
			{
				if (s_names != null) return s_names;
				string[] names = new string[32];
				string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string l = line.Trim();
						int space = l.IndexOf(' ');
						int index;
						if (space > 0 && int.TryParse(l.Substring(0, space), out index) && index >= 0 && index < 32) names[index] = l.Substring(space + 1).Trim();
					}
				}
				return s_names = names;
			}
		}
		public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
	}
}
