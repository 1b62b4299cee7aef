// Stand-in of the Unity engine: GUI, the immediate-mode controls, each listed on the text screen. Not Unity's code.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin currentSkin;
		static GUISkin defaultSkin;

		static GUI()
		{
			ResetState();
		}

		// Unset (or destroyed), the skin is a default one with the standard styles.
		public static GUISkin skin
		{
			get
			{
				if (currentSkin != null)
					return currentSkin;
				if (defaultSkin == null)
				{
					defaultSkin = new GUISkin();
					defaultSkin.name = "default";
				}
				return defaultSkin;
			}
			set { currentSkin = value; }
		}

		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static Color color { get; set; }

		// The tooltip of the control under the mouse, drawn so far in this pass.
		public static string tooltip
		{
			get { return GuiScreen.tooltip; }
		}

		internal static void ResetState()
		{
			currentSkin = null;
			depth = 0;
			matrix = Matrix4x4.identity;
			color = Color.white;
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, skin.label);
		}

		/// <summary>
		/// The style is ignored, so the label is listed the same whatever style is passed; Unity
		/// draws it with that style's font, colors and background.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			GuiScreen.Label(position, text, null, null);
		}

		public static void Label(Rect position, Texture image)
		{
			Label(position, image, skin.label);
		}

		public static void Label(Rect position, Texture image, GUIStyle style)
		{
			GuiScreen.Label(position, null, image, null);
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			GuiScreen.Label(position, content.text, content.image, content.tooltip);
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, skin.button);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return GuiScreen.Button(position, text, null, null, style);
		}

		public static bool Button(Rect position, Texture image)
		{
			return Button(position, image, skin.button);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return GuiScreen.Button(position, null, image, null, style);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return GuiScreen.Button(position, content.text, content.image, content.tooltip, style);
		}

		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			return GuiScreen.Toggle(position, value, content.text, content.image, content.tooltip, style);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			GuiScreen.Box(position, text, null, style);
		}

		public static void Box(Rect position, Texture image, GUIStyle style)
		{
			GuiScreen.Box(position, null, image, style);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			GuiScreen.Texture(position, image);
		}

		/// <summary>
		/// The scale mode is ignored here; Unity uses it to fit the texture into the rect by
		/// stretching, cropping or scaling to fit.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			GuiScreen.Texture(position, image);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			GuiScreen.Texture(position, image);
		}

		public static string TextField(Rect position, string text)
		{
			return TextField(position, text, -1, skin.textField);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return TextField(position, text, maxLength, skin.textField);
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			return TextField(position, text, -1, style);
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			return GuiScreen.TextField(position, text, maxLength, '\0', style);
		}

		public static string PasswordField(Rect position, string password, char maskChar)
		{
			return GuiScreen.TextField(position, password, -1, maskChar, skin.textField);
		}

		/// <summary>
		/// The style is ignored, unlike Unity, which draws each cell of the grid with it.
		/// </summary>
		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			return GuiScreen.Grid(position, selected, contents, xCount);
		}

		// Listed as a scrollbar; `type N VALUE` sets it.
		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			return GuiScreen.Scrollbar(position, value, size, leftValue, rightValue, null);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			return GuiScreen.Window(id, clientRect, func, text, null, style);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
		{
			return GuiScreen.Window(id, clientRect, func, content.text, content.image, style);
		}

		// The screen lists windows in draw order: none is brought forward or back.
		public static void BringWindowToFront(int windowID)
		{
		}

		public static void BringWindowToBack(int windowID)
		{
		}

		public static void BeginGroup(Rect position)
		{
			GuiScreen.PushClip(position, Vector2.zero);
		}

		// A group with a text shows as a box with that text.
		public static void BeginGroup(Rect position, string text, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text))
				GuiScreen.Box(position, text, null, style);
			GuiScreen.PushClip(position, Vector2.zero);
		}

		/// <summary>
		/// The style is ignored, so no background is drawn for the group, unlike Unity, which draws
		/// the style around it.
		/// </summary>
		public static void BeginGroup(Rect position, GUIStyle style)
		{
			GuiScreen.PushClip(position, Vector2.zero);
		}

		public static void BeginGroup(Rect position, Texture image)
		{
			GuiScreen.Texture(position, image);
			GuiScreen.PushClip(position, Vector2.zero);
		}

		public static void EndGroup()
		{
			GuiScreen.PopClip();
		}

		/// <summary>
		/// The scroll position comes back unchanged and viewRect is unused, so nothing scrolls; in
		/// Unity the returned position follows the user's scrolling and viewRect sets the area that
		/// can be scrolled.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			GuiScreen.PushClip(position, scrollPosition);
			return scrollPosition;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			GuiScreen.PushClip(position, scrollPosition);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			GuiScreen.PopClip();
		}

		public static void SetNextControlName(string name)
		{
			GuiScreen.SetNextControlName(name);
		}

		// Typed text names its field, so no control needs the focus.
		public static void FocusControl(string name)
		{
		}
	}
}
