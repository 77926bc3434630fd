// Part of the stand-in for the Unity engine: Input, simulated, and the input part of Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		// Held keys or buttons; what went down or up this frame; what the driver applies at the next frame.
		internal sealed class Track<T>
		{
			public readonly HashSet<T> held = new HashSet<T>(), down = new HashSet<T>(), up = new HashSet<T>();
			public readonly List<T> pressed = new List<T>();
			readonly HashSet<T> taps = new HashSet<T>(), releases = new HashSet<T>();

			public void Press(T k, bool tap) { pressed.Add(k); if (tap) taps.Add(k); }
			public void Release(T k) { releases.Add(k); }

			public List<T> BeginFrame()
			{
				down.Clear();
				up.Clear();
				List<T> went = new List<T>();
				foreach (T k in new List<T>(releases))
				{
					releases.Remove(k);
					if (held.Remove(k)) up.Add(k);
					else if (pressed.Contains(k)) releases.Add(k);
				}
				foreach (T k in pressed)
					if (held.Add(k)) { down.Add(k); went.Add(k); }
				pressed.Clear();
				foreach (T k in taps) releases.Add(k);
				taps.Clear();
				return went;
			}

			public void Clear() { held.Clear(); down.Clear(); up.Clear(); pressed.Clear(); taps.Clear(); releases.Clear(); }
		}

		internal static readonly Track<KeyCode> keys = new Track<KeyCode>();
		internal static readonly Track<string> buttons = new Track<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse;
		internal static KeyCode KeyDownThisFrame;

		internal static void BeginFrame()
		{
			KeyDownThisFrame = KeyCode.None;
			foreach (KeyCode k in keys.BeginFrame())
				if (KeyDownThisFrame == KeyCode.None && k < KeyCode.Mouse0) KeyDownThisFrame = k;
			buttons.BeginFrame();
		}

		internal static void ResetState()
		{
			keys.Clear();
			buttons.Clear();
			axes.Clear();
			mouse = Vector3.zero;
			KeyDownThisFrame = KeyCode.None;
		}

		public static bool GetKey(KeyCode key) { return keys.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keys.up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

		/// <summary>
		/// A button name that was never pressed gives false here, unlike Unity, which throws an
		/// ArgumentException for a button name that is not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttons.down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttons.up.Contains(buttonName); }

		/// <summary>
		/// An axis name that was never set gives 0 here, while Unity throws an ArgumentException
		/// for an axis that is not set up. A set value comes back exactly as given, with none of
		/// the frame-by-frame smoothing Unity applies to keyboard axes.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static float GetAxisRaw(string axisName) { float v = GetAxis(axisName); return v > 0 ? 1 : v < 0 ? -1 : 0; }

		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool anyKey { get { return keys.held.Count > 0; } }

		static readonly Dictionary<string, KeyCode> names = KeyNames();

		static KeyCode KeyFromName(string name)
		{
			KeyCode k;
			if (name != null && names.TryGetValue(name.ToLowerInvariant(), out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		static Dictionary<string, KeyCode> KeyNames()
		{
			Dictionary<string, KeyCode> d = new Dictionary<string, KeyCode>();
			for (int i = 0; i < 26; i++) d[((char)('a' + i)).ToString()] = KeyCode.A + i;
			for (int i = 0; i < 10; i++) { d[i.ToString()] = KeyCode.Alpha0 + i; d["[" + i + "]"] = KeyCode.Keypad0 + i; }
			for (int i = 1; i <= 15; i++) d["f" + i] = KeyCode.F1 + i - 1;
			for (int i = 0; i < 7; i++) d["mouse " + i] = KeyCode.Mouse0 + i;
			for (int i = 0; i < 20; i++)
			{
				d["joystick button " + i] = KeyCode.JoystickButton0 + i;
				for (int j = 1; j <= 4; j++) d["joystick " + j + " button " + i] = KeyCode.JoystickButton0 + 20 * j + i;
			}
			object[] rest = {
				"backspace", KeyCode.Backspace, "tab", KeyCode.Tab, "clear", KeyCode.Clear, "return", KeyCode.Return,
				"pause", KeyCode.Pause, "escape", KeyCode.Escape, "space", KeyCode.Space, "delete", KeyCode.Delete,
				"!", KeyCode.Exclaim, "\"", KeyCode.DoubleQuote, "#", KeyCode.Hash, "$", KeyCode.Dollar, "&", KeyCode.Ampersand,
				"'", KeyCode.Quote, "(", KeyCode.LeftParen, ")", KeyCode.RightParen, "*", KeyCode.Asterisk, "+", KeyCode.Plus,
				",", KeyCode.Comma, "-", KeyCode.Minus, ".", KeyCode.Period, "/", KeyCode.Slash, ":", KeyCode.Colon,
				";", KeyCode.Semicolon, "<", KeyCode.Less, "=", KeyCode.Equals, ">", KeyCode.Greater, "?", KeyCode.Question,
				"@", KeyCode.At, "[", KeyCode.LeftBracket, "\\", KeyCode.Backslash, "]", KeyCode.RightBracket, "^", KeyCode.Caret,
				"_", KeyCode.Underscore, "`", KeyCode.BackQuote,
				"[.]", KeyCode.KeypadPeriod, "[/]", KeyCode.KeypadDivide, "[*]", KeyCode.KeypadMultiply, "[-]", KeyCode.KeypadMinus,
				"[+]", KeyCode.KeypadPlus, "enter", KeyCode.KeypadEnter, "equals", KeyCode.KeypadEquals, "[equals]", KeyCode.KeypadEquals,
				"up", KeyCode.UpArrow, "down", KeyCode.DownArrow, "right", KeyCode.RightArrow, "left", KeyCode.LeftArrow,
				"insert", KeyCode.Insert, "home", KeyCode.Home, "end", KeyCode.End, "page up", KeyCode.PageUp, "page down", KeyCode.PageDown,
				"numlock", KeyCode.Numlock, "caps lock", KeyCode.CapsLock, "scroll lock", KeyCode.ScrollLock,
				"right shift", KeyCode.RightShift, "left shift", KeyCode.LeftShift, "right ctrl", KeyCode.RightControl,
				"left ctrl", KeyCode.LeftControl, "right alt", KeyCode.RightAlt, "left alt", KeyCode.LeftAlt,
				"right cmd", KeyCode.RightCommand, "left cmd", KeyCode.LeftCommand, "left super", KeyCode.LeftWindows,
				"right super", KeyCode.RightWindows, "alt gr", KeyCode.AltGr, "help", KeyCode.Help, "print", KeyCode.Print,
				"sys req", KeyCode.SysReq, "break", KeyCode.Break, "menu", KeyCode.Menu,
			};
			for (int i = 0; i < rest.Length; i += 2) d[(string)rest[i]] = (KeyCode)rest[i + 1];
			return d;
		}
	}

	public static partial class Engine
	{
		// A tap: down in the next frame, up in the frame after.
		public static void PressKey(KeyCode key) { Input.keys.Press(key, true); }
		// Down in the next frame, held until ReleaseKey.
		public static void HoldKey(KeyCode key) { Input.keys.Press(key, false); }
		public static void ReleaseKey(KeyCode key) { Input.keys.Release(key); }
		public static void PressButton(string name) { Input.buttons.Press(name, true); }
		// Kept until set again; GetAxisRaw gives its sign.
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		public static void SetMouse(float x, float y) { Input.mouse = new Vector3(x, y, 0); }
		public static void PressMouse(int button) { Input.keys.Press(KeyCode.Mouse0 + button, false); }
		public static void ReleaseMouse(int button) { Input.keys.Release(KeyCode.Mouse0 + button); }
	}
}
