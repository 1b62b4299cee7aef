// Stand-in of the Unity engine: GUIStyle, GUIStyleState, GUISkin, GUISettings, RectOffset, GUIContent, GUILayoutOption (plain data for the text screen). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		static GUIStyle noneStyle;

		public GUIStyle()
		{
			name = "";
			normal = new GUIStyleState();
			onNormal = new GUIStyleState();
			overflow = new RectOffset();
			stretchWidth = true;
		}

		// A null source (a style the skin lacks) gives a blank style.
		public GUIStyle(GUIStyle other) : this()
		{
			if (other == null)
				return;
			name = other.name;
			normal = other.normal.Copy();
			onNormal = other.onNormal.Copy();
			overflow = other.overflow.Copy();
			font = other.font;
			alignment = other.alignment;
			imagePosition = other.imagePosition;
			clipping = other.clipping;
			wordWrap = other.wordWrap;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}

		public static GUIStyle none
		{
			get
			{
				if (noneStyle == null)
					noneStyle = new GUIStyle();
				return noneStyle;
			}
		}

		public string name { get; set; }
		/// <summary>
		/// Unlike Unity, where scripts can also assign normal, onNormal and overflow, these three
		/// have no public setter here and can only be changed through the objects they return.
		/// </summary>
		public GUIStyleState normal { get; private set; }
		public GUIStyleState onNormal { get; private set; }
		public RectOffset overflow { get; private set; }
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
		public ImagePosition imagePosition { get; set; }
		public TextClipping clipping { get; set; }
		public bool wordWrap { get; set; }
		public bool stretchWidth { get; set; }
		public bool stretchHeight { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }

		internal static GUIStyle Named(string styleName)
		{
			GUIStyle style = new GUIStyle();
			style.name = styleName;
			return style;
		}
	}

	[Serializable]
	public class GUIStyleState
	{
		/// <summary>
		/// This is internal here, so scripts cannot construct a GUIStyleState themselves, unlike
		/// Unity, whose parameterless GUIStyleState constructor is public.
		/// </summary>
		internal GUIStyleState()
		{
			textColor = Color.black;
		}

		public Color textColor { get; set; }
		public Texture2D background { get; set; }

		internal GUIStyleState Copy()
		{
			GUIStyleState copy = new GUIStyleState();
			copy.textColor = textColor;
			copy.background = background;
			return copy;
		}
	}

	[Serializable]
	public class RectOffset
	{
		public RectOffset()
		{
		}

		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }

		internal RectOffset Copy()
		{
			RectOffset copy = new RectOffset();
			copy.left = left;
			copy.right = right;
			copy.top = top;
			copy.bottom = bottom;
			return copy;
		}
	}

	public class GUISettings
	{
		internal GUISettings()
		{
			cursorColor = Color.white;
		}

		public Color cursorColor { get; set; }
	}

	// A skin holds the standard styles and the custom ones; the start fills customStyles from a skin file.
	public class GUISkin : ScriptableObject
	{
		HashSet<string> missingStyles = new HashSet<string>();

		/// <summary>
		/// This skin holds only eight standard styles. Unity's skin also has others, such as window
		/// and the vertical scrollbar styles, so FindStyle returns null here for names that Unity
		/// would find.
		/// </summary>
		public GUISkin()
		{
			box = GUIStyle.Named("box");
			button = GUIStyle.Named("button");
			toggle = GUIStyle.Named("toggle");
			label = GUIStyle.Named("label");
			textField = GUIStyle.Named("textfield");
			textArea = GUIStyle.Named("textarea");
			horizontalScrollbar = GUIStyle.Named("horizontalscrollbar");
			horizontalScrollbarThumb = GUIStyle.Named("horizontalscrollbarthumb");
			customStyles = new GUIStyle[0];
			settings = new GUISettings();
		}

		public GUIStyle box { get; set; }
		public GUIStyle button { get; set; }
		public GUIStyle toggle { get; set; }
		public GUIStyle label { get; set; }
		public GUIStyle textField { get; set; }
		public GUIStyle textArea { get; set; }
		public GUIStyle horizontalScrollbar { get; private set; }
		public GUIStyle horizontalScrollbarThumb { get; private set; }
		public GUIStyle[] customStyles { get; set; }
		public GUISettings settings { get; private set; }

		// By name, ignoring case, custom styles first; null (with one warning per name) when the skin lacks it.
		public GUIStyle FindStyle(string styleName)
		{
			if (customStyles != null)
			{
				foreach (GUIStyle style in customStyles)
				{
					if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
						return style;
				}
			}
			GUIStyle[] standard = { box, button, toggle, label, textField, textArea, horizontalScrollbar, horizontalScrollbarThumb };
			foreach (GUIStyle style in standard)
			{
				if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase))
					return style;
			}
			if (missingStyles.Add(styleName ?? ""))
				Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
			return null;
		}
	}

	[Serializable]
	public class GUIContent
	{
		/// <summary>
		/// These are internal fields here, unlike Unity, where text, image and tooltip are public
		/// properties that scripts can read and set.
		/// </summary>
		internal string text;
		internal Texture image;
		internal string tooltip;

		public GUIContent(string text) : this(text, null, "")
		{
		}

		public GUIContent(Texture2D image) : this("", image, "")
		{
		}

		public GUIContent(string text, Texture2D image) : this(text, image, "")
		{
		}

		public GUIContent(string text, string tooltip) : this(text, null, tooltip)
		{
		}

		internal GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text ?? "";
			this.image = image;
			this.tooltip = tooltip ?? "";
		}
	}

	public sealed class GUILayoutOption
	{
		internal enum Kind { Width, Height, MinWidth, MaxWidth, MinHeight, MaxHeight, ExpandWidth, ExpandHeight }

		internal readonly Kind kind;
		internal readonly float value;

		internal GUILayoutOption(Kind kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}
}
