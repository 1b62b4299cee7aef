// Stand-in of the Unity engine: GUILayout, a plain one-pass vertical/horizontal layout giving rects to the text screen's controls. Not Unity's code.
using System;

namespace UnityEngine
{
	// A layout group in its clip space: controls go down (vertical) or right (horizontal) from rect's corner.
	internal sealed class LayoutGroup
	{
		internal bool horizontal;
		internal Rect rect;
		internal float cursor;
		internal float extent;
		internal bool fixedWidth;
		internal bool fixedHeight;
	}

	public static class GUILayout
	{
		/// <summary>
		/// Sizes come from these fixed measures (8 pixels a character, 22 a line) and the style's
		/// fixed sizes, not from measuring the style's font as Unity does.
		/// </summary>
		const float LineHeight = 22f;
		const float CharWidth = 8f;

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MaxWidth, maxWidth); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight); }
		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MaxHeight, maxHeight); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1f : 0f); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1f : 0f); }

		public static void Label(string text, params GUILayoutOption[] options)
		{
			Label(text, GUI.skin.label, options);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GuiScreen.Label(Next(text, null, style, options), text, null, null);
		}

		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options)
		{
			GuiScreen.Label(Next(null, image, style, options), null, image, null);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return Button(text, GUI.skin.button, options);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			return GuiScreen.Button(Next(text, null, style, options), text, null, null, style);
		}

		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options)
		{
			return GuiScreen.Button(Next(null, image, style, options), null, image, null, style);
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GuiScreen.Box(Next(text, null, style, options), text, null, style);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.toggle;
			return GuiScreen.Toggle(Next(text, null, style, options), value, text, null, null, style);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.textField;
			return GuiScreen.TextField(Next(text, null, style, options), text, -1, '\0', style);
		}

		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options)
		{
			GUIStyle style = GUI.skin.textField;
			return GuiScreen.TextField(Next(password, null, style, options), password, -1, maskChar, style);
		}

		public static void Space(float pixels)
		{
			LayoutGroup g = Top();
			g.cursor += pixels;
		}

		/// <summary>
		/// Takes no room, so nothing is pushed apart; in Unity it takes up the spare space of its
		/// group.
		/// </summary>
		public static void FlexibleSpace()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
			Begin(true, options);
		}

		public static void EndHorizontal()
		{
			End();
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
			Begin(false, options);
		}

		/// <summary>
		/// The style is ignored, unlike Unity, which draws it as the group's background.
		/// </summary>
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
		{
			Begin(false, options);
		}

		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			LayoutGroup g = Begin(false, options);
			if (!string.IsNullOrEmpty(text))
				GUI.Box(g.rect, text, style);
		}

		public static void BeginVertical(Texture image, GUIStyle style, params GUILayoutOption[] options)
		{
			LayoutGroup g = Begin(false, options);
			GuiScreen.Texture(g.rect, image);
		}

		public static void EndVertical()
		{
			End();
		}

		public static void BeginArea(Rect screenRect)
		{
			GuiScreen.PushClip(screenRect, Vector2.zero);
		}

		public static void EndArea()
		{
			GuiScreen.PopClip();
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
		{
			LayoutGroup g = Top();
			float w = g.horizontal ? Math.Max(0f, g.rect.width - g.cursor) : g.rect.width;
			float h = g.horizontal ? g.rect.height : Math.Max(0f, g.rect.height - g.cursor);
			if (h <= 0f)
				h = LineHeight;
			bool fw, fh;
			Size(options, true, ref w, ref h, w, out fw, out fh);
			Rect r = Place(g, w, h);
			GuiScreen.PushClip(r, scrollPosition);
			// The position is returned unchanged and both always-show flags are ignored; Unity
			// returns the position as the user scrolls it.
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			GuiScreen.Clip clip = GuiScreen.PopClip();
			if (clip != null)
				GUILayoutUtility.lastRect = clip.rect;
		}

		static LayoutGroup Top()
		{
			GuiScreen.Clip clip = GuiScreen.TopClip;
			if (clip.groups.Count == 0)
			{
				LayoutGroup root = new LayoutGroup();
				root.rect = new Rect(0f, 0f, clip.width, clip.height);
				clip.groups.Add(root);
			}
			return clip.groups[clip.groups.Count - 1];
		}

		// The rect of the next control: its content's size, stretched across a vertical group, then the options.
		static Rect Next(string text, Texture image, GUIStyle style, GUILayoutOption[] options)
		{
			float w, h;
			if (image != null)
			{
				w = image.width > 0 ? image.width : 32f;
				h = image.height > 0 ? image.height : 32f;
			}
			else
			{
				string t = text ?? "";
				int longest = 0;
				int lineCount = 1;
				int run = 0;
				foreach (char c in t)
				{
					if (c == '\n')
					{
						lineCount++;
						run = 0;
					}
					else
						run++;
					longest = Math.Max(longest, run);
				}
				w = longest * CharWidth + CharWidth;
				h = lineCount * LineHeight;
			}
			if (style != null && style.fixedWidth > 0f)
				w = style.fixedWidth;
			if (style != null && style.fixedHeight > 0f)
				h = style.fixedHeight;
			LayoutGroup g = Top();
			bool stretch = (style == null || style.stretchWidth) && !g.horizontal;
			float available = g.horizontal ? Math.Max(0f, g.rect.width - g.cursor) : g.rect.width;
			bool fw, fh;
			Size(options, stretch, ref w, ref h, available, out fw, out fh);
			return Place(g, w, h);
		}

		static void Size(GUILayoutOption[] options, bool stretch, ref float w, ref float h, float available, out bool fixedW, out bool fixedH)
		{
			float minW = 0f, maxW = float.MaxValue, minH = 0f, maxH = float.MaxValue;
			float fw = -1f, fh = -1f;
			if (options != null)
			{
				foreach (GUILayoutOption o in options)
				{
					if (o == null)
						continue;
					switch (o.kind)
					{
						case GUILayoutOption.Kind.Width: fw = o.value; break;
						case GUILayoutOption.Kind.Height: fh = o.value; break;
						case GUILayoutOption.Kind.MinWidth: minW = o.value; break;
						case GUILayoutOption.Kind.MaxWidth: maxW = o.value; break;
						case GUILayoutOption.Kind.MinHeight: minH = o.value; break;
						case GUILayoutOption.Kind.MaxHeight: maxH = o.value; break;
						// ExpandHeight has no case, so it changes nothing here, while Unity lets
						// such a control grow to fill the height on offer.
						case GUILayoutOption.Kind.ExpandWidth: stretch = o.value != 0f; break;
					}
				}
			}
			if (stretch)
				w = Math.Max(w, available);
			w = Math.Max(minW, Math.Min(maxW, w));
			h = Math.Max(minH, Math.Min(maxH, h));
			fixedW = fw >= 0f;
			fixedH = fh >= 0f;
			if (fixedW)
				w = fw;
			if (fixedH)
				h = fh;
		}

		static Rect Place(LayoutGroup g, float w, float h)
		{
			Rect r;
			if (g.horizontal)
			{
				r = new Rect(g.rect.x + g.cursor, g.rect.y, w, h);
				g.cursor += w;
				g.extent = Math.Max(g.extent, h);
			}
			else
			{
				r = new Rect(g.rect.x, g.rect.y + g.cursor, w, h);
				g.cursor += h;
				g.extent = Math.Max(g.extent, w);
			}
			GUILayoutUtility.lastRect = r;
			return r;
		}

		static LayoutGroup Begin(bool horizontal, GUILayoutOption[] options)
		{
			LayoutGroup parent = Top();
			float w = parent.horizontal ? Math.Max(0f, parent.rect.width - parent.cursor) : parent.rect.width;
			float h = parent.horizontal ? parent.rect.height : Math.Max(0f, parent.rect.height - parent.cursor);
			LayoutGroup g = new LayoutGroup();
			g.horizontal = horizontal;
			Size(options, true, ref w, ref h, w, out g.fixedWidth, out g.fixedHeight);
			float x = parent.horizontal ? parent.rect.x + parent.cursor : parent.rect.x;
			float y = parent.horizontal ? parent.rect.y : parent.rect.y + parent.cursor;
			g.rect = new Rect(x, y, w, h);
			GuiScreen.TopClip.groups.Add(g);
			return g;
		}

		// Closes a group: it takes the room its controls used, and becomes the last rect.
		static void End()
		{
			GuiScreen.Clip clip = GuiScreen.TopClip;
			if (clip.groups.Count < 2)
				return;
			LayoutGroup g = clip.groups[clip.groups.Count - 1];
			clip.groups.RemoveAt(clip.groups.Count - 1);
			LayoutGroup parent = clip.groups[clip.groups.Count - 1];
			float w = g.rect.width;
			if (!g.fixedWidth && parent.horizontal)
				w = g.horizontal ? g.cursor : g.extent;
			float h = g.rect.height;
			if (!g.fixedHeight)
				h = g.horizontal ? g.extent : g.cursor;
			Place(parent, w, h);
			GUILayoutUtility.lastRect = new Rect(g.rect.x, g.rect.y, w, h);
		}
	}
}
