// A stand-in for the Unity engine: input that the host sets each frame, time, screen and cursor.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];

		public static Vector3 mousePosition { get; private set; }
		public static Vector2 mouseScrollDelta { get; private set; }

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButton(int button) => buttons[button];
		public static bool GetMouseButtonDown(int button) => buttonsDown[button];
		public static bool GetMouseButtonUp(int button) => buttonsUp[button];

		/// <summary>
		/// Only "Mouse ScrollWheel" gives a value; every other name gives 0. Unity reads the
		/// configured axes, such as "Horizontal", and throws for a name that is not set up.
		/// </summary>
		public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? mouseScrollDelta.y * 0.1f
			: 0;

		// The host's side: what the user does before the next frame.

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			else if (!pressed && held.Remove(key)) up.Add(key);
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			if (buttons[button] == pressed) return;
			buttons[button] = pressed;
			(pressed ? buttonsDown : buttonsUp)[button] = true;
		}

		public static void SetMousePosition(Vector3 position) => mousePosition = position;
		public static void SetScroll(Vector2 delta) => mouseScrollDelta = delta;

		/// <summary>The button pressed this frame, if any.</summary>
		internal static int PressedButton() => Array.IndexOf(buttonsDown, true);

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			Array.Clear(buttonsDown, 0, 3);
			Array.Clear(buttonsUp, 0, 3);
			mouseScrollDelta = Vector2.zero;
		}

		internal static void Clear()
		{
			EndFrame();
			held.Clear();
			Array.Clear(buttons, 0, 3);
			mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.FixedStep;
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1920×1080. Unity reports the actual window or screen size.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}
