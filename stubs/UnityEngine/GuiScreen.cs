// Stand-in of the Unity engine: the text screen behind IMGUI (the list of one GUI pass, the typed actions waiting for the next). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	// Each GUI pass lists its controls in draw order, one a line: #N kind "text" [value].
	// A typed action (click, pick, type) names a line of the last pass and is applied in the next pass
	// to the same control, found again by kind, text and how many alike came before it.
	internal static class GuiScreen
	{
		const int MaxText = 100;

		internal sealed class Line
		{
			internal int number;
			internal string kind;
			internal string text;
			internal string value;
			internal Rect area;
			internal int count;
			internal int columns;
		}

		// A clip space: a window, group, area or scroll view; rects inside are relative to its origin.
		internal sealed class Clip
		{
			internal float x, y, width, height;
			internal Rect rect;
			internal List<LayoutGroup> groups = new List<LayoutGroup>();
		}

		sealed class Pending
		{
			internal string kind;
			internal string text;
			internal int occurrence;
			internal int seen;
			internal int option;
			internal string typed;
		}

		static List<Line> lines = new List<Line>();
		static List<Line> shown = new List<Line>();
		static List<Clip> clips = new List<Clip>();
		static Pending pending;
		static string screenText = "";
		static string nextControlName;
		internal static string tooltip = "";

		internal static string Text
		{
			get { return screenText; }
		}

		internal static Clip TopClip
		{
			get
			{
				if (clips.Count == 0)
					clips.Add(RootClip());
				return clips[clips.Count - 1];
			}
		}

		internal static void BeginFrame()
		{
			lines = new List<Line>();
			clips.Clear();
			clips.Add(RootClip());
			nextControlName = null;
			tooltip = "";
			GUI.ResetState();
			GUILayoutUtility.lastRect = new Rect(0f, 0f, 1f, 1f);
		}

		// A fresh screen (Host.Reset): nothing shown, nothing waiting.
		internal static void Reset()
		{
			lines = new List<Line>();
			shown = new List<Line>();
			clips.Clear();
			pending = null;
			screenText = "";
			nextControlName = null;
			tooltip = "";
			GUI.ResetState();
			Input.Reset();
		}

		internal static void EndFrame()
		{
			shown = lines;
			pending = null;
			StringBuilder sb = new StringBuilder();
			foreach (Line line in shown)
			{
				if (sb.Length > 0)
					sb.Append('\n');
				sb.Append('#').Append(line.number).Append(' ').Append(line.kind).Append(" \"").Append(Short(line.text)).Append('"');
				if (line.value != null)
					sb.Append(" [").Append(Short(line.value)).Append(']');
			}
			screenText = sb.ToString();
		}

		// click N|TEXT: a button, toggle or window. Also presses the mouse at its centre (down now, up a frame later).
		internal static bool Click(string target)
		{
			Line line = Find(target, new[] { "button", "toggle" }, new[] { "window" });
			if (line == null)
				return false;
			Queue(line, 0, null);
			Input.Press(line.area.x + line.area.width / 2f, line.area.y + line.area.height / 2f);
			return true;
		}

		// pick N K: option K (from 0, the index SelectionGrid returns) of grid N.
		internal static bool Pick(int n, int k)
		{
			Line line = shown.Find(l => l.number == n);
			if (line == null || line.kind != "grid" || k < 0 || k >= line.count)
				return false;
			Queue(line, k, null);
			int columns = Math.Max(1, line.columns);
			int rows = Math.Max(1, (line.count + columns - 1) / columns);
			float w = line.area.width / columns;
			float h = line.area.height / rows;
			Input.Press(line.area.x + (k % columns + 0.5f) * w, line.area.y + (k / columns + 0.5f) * h);
			return true;
		}

		// type N|LABEL TEXT: a text or password field or a scrollbar, by number or by the label drawn just before it.
		internal static bool Type(string target, string text)
		{
			Line line = Find(target, new[] { "text", "password", "scrollbar" });
			if (line == null)
				return false;
			Queue(line, 0, text ?? "");
			return true;
		}

		static Line Find(string target, params string[][] kindSets)
		{
			if (target == null)
				return null;
			int n;
			if (int.TryParse(target, out n))
			{
				Line byNumber = shown.Find(l => l.number == n);
				foreach (string[] kinds in kindSets)
				{
					if (byNumber != null && Array.IndexOf(kinds, byNumber.kind) >= 0)
						return byNumber;
				}
				return null;
			}
			for (int loose = 0; loose < 2; loose++)
			{
				foreach (string[] kinds in kindSets)
				{
					foreach (Line line in shown)
					{
						if (Array.IndexOf(kinds, line.kind) < 0)
							continue;
						if (loose == 0 ? (line.text == target || Short(line.text) == target) : Loose(line.text) == Loose(target))
							return line;
					}
				}
			}
			return null;
		}

		static string Loose(string s)
		{
			return Short(s).Trim().TrimEnd(':').Trim().ToLowerInvariant();
		}

		static void Queue(Line line, int option, string typed)
		{
			Pending p = new Pending();
			p.kind = line.kind;
			p.text = line.text;
			p.option = option;
			p.typed = typed;
			foreach (Line other in shown)
			{
				if (other == line)
					break;
				if (other.kind == line.kind && other.text == line.text)
					p.occurrence++;
			}
			pending = p;
		}

		// The waiting action, if this control (the next of its kind and text) is the one it names.
		static Pending Take(string kind, string text)
		{
			Pending p = pending;
			if (p == null || p.kind != kind || p.text != text)
				return null;
			if (p.seen++ != p.occurrence)
				return null;
			pending = null;
			return p;
		}

		static Clip RootClip()
		{
			Clip root = new Clip();
			root.width = Screen.width;
			root.height = Screen.height;
			root.rect = new Rect(0f, 0f, root.width, root.height);
			return root;
		}

		internal static void PushClip(Rect rect, Vector2 scroll)
		{
			Clip top = TopClip;
			Clip clip = new Clip();
			clip.x = top.x + rect.x - scroll.x;
			clip.y = top.y + rect.y - scroll.y;
			clip.width = rect.width;
			clip.height = rect.height;
			clip.rect = rect;
			clips.Add(clip);
		}

		internal static Clip PopClip()
		{
			if (clips.Count < 2)
				return null;
			Clip top = clips[clips.Count - 1];
			clips.RemoveAt(clips.Count - 1);
			return top;
		}

		// The mouse in the current clip space (GUI coordinates, y down), as Event.current gives it.
		internal static Vector2 LocalMouse()
		{
			Vector3 m = Input.guiMouse;
			Clip top = TopClip;
			return new Vector2(m.x - top.x, Screen.height - m.y - top.y);
		}

		// What a control shows: its text, else its image's name, else its style's name.
		internal static string Caption(string text, Texture image, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text))
				return text;
			string imageName = ImageName(image);
			if (imageName != "")
				return imageName;
			if (style != null && !string.IsNullOrEmpty(style.name))
				return style.name;
			return "";
		}

		internal static string ImageName(Texture image)
		{
			if (image == null || string.IsNullOrEmpty(image.name))
				return "";
			string n = image.name;
			int slash = n.LastIndexOf('/');
			return slash >= 0 && slash < n.Length - 1 ? n.Substring(slash + 1) : n;
		}

		static string Short(string s)
		{
			if (s == null)
				return "";
			s = s.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ').Replace('\t', ' ');
			return s.Length > MaxText ? s.Substring(0, MaxText) + "..." : s;
		}

		static Line Add(string kind, string text, string value, Rect screenRect, string tip)
		{
			Line line = new Line();
			line.number = lines.Count + 1;
			line.kind = kind;
			line.text = text ?? "";
			line.value = value;
			line.area = screenRect;
			lines.Add(line);
			nextControlName = null;
			if (!string.IsNullOrEmpty(tip))
			{
				Vector3 m = Input.guiMouse;
				if (screenRect.Contains(new Vector2(m.x, Screen.height - m.y)))
					tooltip = tip;
			}
			return line;
		}

		static Rect ToScreen(Rect rect)
		{
			Clip top = TopClip;
			return new Rect(top.x + rect.x, top.y + rect.y, rect.width, rect.height);
		}

		internal static bool Button(Rect rect, string text, Texture image, string tip, GUIStyle style)
		{
			string caption = Caption(text, image, style);
			bool pressed = Take("button", caption) != null;
			Add("button", caption, null, ToScreen(rect), tip);
			return pressed;
		}

		internal static bool Toggle(Rect rect, bool value, string text, Texture image, string tip, GUIStyle style)
		{
			string caption = Caption(text, image, style);
			if (Take("toggle", caption) != null)
				value = !value;
			Add("toggle", caption, value ? "on" : "off", ToScreen(rect), tip);
			return value;
		}

		// A label with no text and no image (a layout spacer) is not listed; an image-only label is a texture.
		internal static void Label(Rect rect, string text, Texture image, string tip)
		{
			if (!string.IsNullOrEmpty(text))
				Add("label", text, null, ToScreen(rect), tip);
			else if (image != null)
				Add("texture", ImageName(image), null, ToScreen(rect), tip);
		}

		internal static void Texture(Rect rect, Texture image)
		{
			if (image != null)
				Add("texture", ImageName(image), null, ToScreen(rect), null);
		}

		internal static void Box(Rect rect, string text, Texture image, GUIStyle style)
		{
			Add("box", Caption(text, image, style), null, ToScreen(rect), null);
		}

		// Named by the label drawn just before it, else by SetNextControlName, else by its style.
		internal static string TextField(Rect rect, string value, int maxLength, char mask, GUIStyle style)
		{
			string kind = mask == '\0' ? "text" : "password";
			string name = FieldName(style);
			Pending p = Take(kind, name ?? "");
			if (p != null)
			{
				value = p.typed;
				if (maxLength > 0 && value.Length > maxLength)
					value = value.Substring(0, maxLength);
			}
			string shownValue = value ?? "";
			if (mask != '\0')
				shownValue = new string(mask, shownValue.Length);
			Add(kind, name, shownValue, ToScreen(rect), null);
			return value;
		}

		static string FieldName(GUIStyle style)
		{
			string name = null;
			if (lines.Count > 0 && lines[lines.Count - 1].kind == "label")
				name = lines[lines.Count - 1].text;
			if (string.IsNullOrEmpty(name))
				name = nextControlName;
			if (string.IsNullOrEmpty(name) && style != null)
				name = style.name;
			return name;
		}

		// Named as a text field is; a typed number sets its value (kept between left and right less size, as Unity does).
		internal static float Scrollbar(Rect rect, float value, float size, float leftValue, float rightValue, GUIStyle style)
		{
			string name = FieldName(style);
			Pending p = Take("scrollbar", name ?? "");
			float typed;
			if (p != null && float.TryParse(p.typed, NumberStyles.Float, CultureInfo.InvariantCulture, out typed))
				value = Mathf.Clamp(typed, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue) - size);
			Add("scrollbar", name, value.ToString(CultureInfo.InvariantCulture), ToScreen(rect), null);
			return value;
		}

		internal static int Grid(Rect rect, int selected, GUIContent[] contents, int xCount)
		{
			int count = contents == null ? 0 : contents.Length;
			string[] captions = new string[count];
			for (int i = 0; i < count; i++)
				captions[i] = contents[i] == null ? "" : Caption(contents[i].text, contents[i].image, null);
			string caption = string.Join("|", captions);
			Pending p = Take("grid", caption);
			if (p != null && p.option < count)
				selected = p.option;
			Line line = Add("grid", caption, selected.ToString(), ToScreen(rect), null);
			line.count = count;
			line.columns = xCount;
			return selected;
		}

		// A window is listed, then its function runs in place with the window's rect as its clip space.
		internal static Rect Window(int id, Rect rect, GUI.WindowFunction func, string text, Texture image, GUIStyle style)
		{
			string caption = Caption(text, image, style);
			Take("window", caption);
			Add("window", caption, null, rect, null);
			int depth = clips.Count;
			Clip clip = new Clip();
			clip.x = rect.x;
			clip.y = rect.y;
			clip.width = rect.width;
			clip.height = rect.height;
			clip.rect = rect;
			clips.Add(clip);
			try
			{
				if (func != null)
					func(id);
			}
			finally
			{
				while (clips.Count > depth)
					clips.RemoveAt(clips.Count - 1);
			}
			return rect;
		}

		internal static void SetNextControlName(string name)
		{
			nextControlName = name;
		}
	}
}
