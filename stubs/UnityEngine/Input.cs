// Stand-in for the Unity engine, written for this project's scripts: keyboard, mouse, touch and axes fed by the host.
//
// Host-facing API (positions are screen pixels, origin at the bottom-left, as in the engine):
//   Input.SetKey(KeyCode key, bool down)           holds or releases a key.
//   Input.SetMouse(Vector3 position, bool button0) moves the mouse and holds/releases button 0.
//   Input.SetTouches(params Touch[] touches)       replaces the current touches. At the end of each
//                                                  frame Began/Moved become Stationary and Ended/Canceled
//                                                  touches are dropped.
//   Input.SetAxis(string name, float value)        value returned by GetAxisRaw(name) (default 0).
// GetKeyDown/GetKeyUp/GetMouseButtonDown/GetMouseButtonUp compare the current state with the state
// latched at the end of the previous PlayerLoop.Step, so a press must be held across a Step to be seen.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3];
		static readonly bool[] lastButtons = new bool[3];
		static readonly List<Touch> touches = new List<Touch>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		public static void SetMouse(Vector3 position, bool button0)
		{
			mousePosition = position;
			buttons[0] = button0;
		}

		public static void SetTouches(params Touch[] list)
		{
			touches.Clear();
			touches.AddRange(list);
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !lastButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && lastButtons[button]; }

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static float GetAxisRaw(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		internal static void Latch()
		{
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			buttons.CopyTo(lastButtons, 0);
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary;
				touches[i] = t;
			}
		}

		internal static void Reset()
		{
			keys.Clear();
			lastKeys.Clear();
			System.Array.Clear(buttons);
			System.Array.Clear(lastButtons);
			touches.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>Key codes with the engine's numeric values.</summary>
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		PageUp = 280,
		PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6,
		RightShift = 303,
		LeftShift = 304,
		Menu = 319,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}
}
