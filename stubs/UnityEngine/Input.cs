// Stand-in for the Unity engine's Input: keys, buttons and axes as the player loop samples them each
// frame. No device is read: SetKey, SetButton and SetAxis are the hooks that press and release keys and
// buttons and move axes (for tests, or a front end); a key pressed before a frame is "down" in that
// frame only and held until released. The mouse buttons are the keys Mouse0 to Mouse2.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		static readonly HashSet<object> s_held = new HashSet<object>();
		static HashSet<object> s_thisFrame = new HashSet<object>();
		static HashSet<object> s_lastFrame = new HashSet<object>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static void SetKey(KeyCode key, bool pressed)
		{
			Set(key, pressed);
		}

		public static void SetButton(string buttonName, bool pressed)
		{
			Set(buttonName, pressed);
		}

		public static void SetAxis(string axisName, float value)
		{
			s_axes[axisName] = Mathf.Clamp(value, -1f, 1f);
		}

		static void Set(object input, bool pressed)
		{
			if (pressed)
			{
				s_held.Add(input);
			}
			else
			{
				s_held.Remove(input);
			}
		}

		internal static void NextFrame()
		{
			s_lastFrame = s_thisFrame;
			s_thisFrame = new HashSet<object>(s_held);
		}

		static bool Down(object input)
		{
			return s_thisFrame.Contains(input) && !s_lastFrame.Contains(input);
		}

		static bool Up(object input)
		{
			return !s_thisFrame.Contains(input) && s_lastFrame.Contains(input);
		}

		public static bool GetKey(KeyCode key)
		{
			return s_thisFrame.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Down(key);
		}

		public static bool GetButton(string buttonName)
		{
			return s_thisFrame.Contains(buttonName);
		}

		public static float GetAxis(string axisName)
		{
			return s_axes.TryGetValue(axisName, out float value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			float value = GetAxis(axisName);
			return value > 0f ? 1f : value < 0f ? -1f : 0f;
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return Down(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return Up(KeyCode.Mouse0 + button);
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool touchSupported
		{
			get { return false; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch[] touches
		{
			get { return new Touch[0]; }
		}
	}
}
