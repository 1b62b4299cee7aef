// Stand-in of the Unity engine: Input (mouse, one touch, keys, the wheel, set by typed commands), Event, Screen, GUIUtility, GUILayoutUtility. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The mouse is also the one touch (fingerId 0). A typed key is down for one frame.
	// States set between frames are seen by the next frame; EndFrame (the frame's last step) moves them on.
	public static class Input
	{
		static Vector3 mouse;
		static Vector3 restMouse;
		static bool held;
		static bool downNow;
		static bool upNow;
		static bool touching;
		static TouchPhase phase;
		static Vector2 touchDelta;
		static bool releaseAfterFrame;
		static bool restoreAfterFrame;
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static float wheel;
		internal static KeyCode eventKey;

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		// Where the GUI sees the mouse: a click's finger is lifted in its second frame, so no hover is left behind.
		internal static Vector3 guiMouse
		{
			get { return restoreAfterFrame ? restMouse : mouse; }
		}

		public static bool multiTouchEnabled
		{
			get { return false; }
		}

		public static int touchCount
		{
			get { return touching ? 1 : 0; }
		}

		public static Touch[] touches
		{
			get
			{
				if (!touching)
					return new Touch[0];
				Touch t = new Touch();
				t.fingerId = 0;
				t.position = new Vector2(mouse.x, mouse.y);
				t.deltaPosition = touchDelta;
				t.deltaTime = Time.deltaTime;
				t.phase = phase;
				return new[] { t };
			}
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && held;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && downNow;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && upNow;
		}

		public static bool GetKey(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		// Only the wheel is typed ("Mouse ScrollWheel", for one frame); the sticks stay at rest.
		public static float GetAxis(string axisName)
		{
			return axisName == "Mouse ScrollWheel" ? wheel : 0f;
		}

		internal static void TurnWheel(float amount)
		{
			wheel = amount;
		}

		// mouse down|move|up X Y, in screen pixels from the bottom left (as mousePosition).
		internal static bool SetMouse(string action, float x, float y)
		{
			Vector3 to = new Vector3(x, y, 0f);
			Vector2 delta = new Vector2(to.x - mouse.x, to.y - mouse.y);
			switch (action)
			{
				case "down":
					held = true;
					downNow = true;
					touching = true;
					phase = TouchPhase.Began;
					touchDelta = Vector2.zero;
					break;
				case "move":
					if (held)
					{
						phase = TouchPhase.Moved;
						touchDelta = delta;
					}
					break;
				case "up":
					if (held)
					{
						held = false;
						upNow = true;
						phase = TouchPhase.Ended;
						touchDelta = delta;
					}
					break;
				default:
					return false;
			}
			mouse = to;
			restMouse = to;
			releaseAfterFrame = false;
			restoreAfterFrame = false;
			return true;
		}

		// A click on a control: down at (x, y) in GUI pixels (y down) for the next frame, up the frame after,
		// then the mouse goes back where the typed mouse commands left it.
		internal static void Press(float guiX, float guiY)
		{
			mouse = new Vector3(guiX, Screen.height - guiY, 0f);
			held = true;
			downNow = true;
			upNow = false;
			touching = true;
			phase = TouchPhase.Began;
			touchDelta = Vector2.zero;
			releaseAfterFrame = true;
			restoreAfterFrame = false;
		}

		internal static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
			eventKey = key;
		}

		internal static void EndFrame()
		{
			downNow = false;
			upNow = false;
			keysDown.Clear();
			eventKey = (KeyCode)0;
			wheel = 0f;
			touchDelta = Vector2.zero;
			if (restoreAfterFrame)
			{
				restoreAfterFrame = false;
				mouse = restMouse;
			}
			if (releaseAfterFrame)
			{
				releaseAfterFrame = false;
				restoreAfterFrame = true;
				held = false;
				upNow = true;
				phase = TouchPhase.Ended;
			}
			else if (touching && (phase == TouchPhase.Ended || phase == TouchPhase.Canceled))
				touching = false;
			else if (touching)
				phase = TouchPhase.Moved;
		}

		internal static void Reset()
		{
			mouse = Vector3.zero;
			restMouse = Vector3.zero;
			held = downNow = upNow = touching = false;
			releaseAfterFrame = restoreAfterFrame = false;
			touchDelta = Vector2.zero;
			keysDown.Clear();
			eventKey = (KeyCode)0;
			wheel = 0f;
		}
	}

	// One event for the whole GUI pass: a repaint that also carries the frame's key and the mouse.
	public sealed class Event
	{
		static readonly Event theEvent = new Event();

		Event()
		{
		}

		public static Event current
		{
			get { return theEvent; }
		}

		public EventType type
		{
			get { return EventType.Repaint; }
		}

		public KeyCode keyCode
		{
			get { return Input.eventKey; }
		}

		// In the current GUI space (window, group, scroll view), y down.
		public Vector2 mousePosition
		{
			get { return GuiScreen.LocalMouse(); }
		}

		// With one event a pass there is no later receiver to hide it from.
		public void Use()
		{
		}
	}

	public static class Screen
	{
		static Screen()
		{
			width = 1024;
			height = 768;
		}

		public static int width { get; internal set; }
		public static int height { get; internal set; }

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = width;
				return r;
			}
		}
	}

	public static class GUIUtility
	{
		// The text screen lists controls unturned, so the GUI matrix is left as it is.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
		}
	}

	public static class GUILayoutUtility
	{
		internal static Rect lastRect = new Rect(0f, 0f, 1f, 1f);

		// The last GUILayout control or group, in the current GUI space.
		public static Rect GetLastRect()
		{
			return lastRect;
		}
	}
}
