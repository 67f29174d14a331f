// Stand-in for the Unity engine (no rendering): immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIStyleState, GUISkin, GUIContent, GUIUtility, Event, EventType, ScaleMode, TextAnchor); every draw call goes to PlayerLoop's frame list.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static bool bEnabled = true;
		static int iDepth;
		static Color colorCur = Color.white;
		static GUISkin defaultSkin = NewDefaultSkin();
		static GUISkin skinCur = defaultSkin;

		// screen offsets of the open groups, scroll views and areas (innermost last)
		static List<Vector2> listOffsets = new List<Vector2>();

		// text fields: order of this pass, the focused one (by order), how many the last pass drew
		static int iFieldIndex;
		static int iFocusField = -1;
		static int iFieldsLastFrame;
		static bool bClickUsed;
		static bool bClickOnField;
		static bool bTypedUsed;

		const float CHAR_WIDTH = 7f;
		const float LINE_HEIGHT = 16f;

		static GUISkin NewDefaultSkin()
		{
			GUISkin skin = new GUISkin();
			skin.name = "DefaultSkin";
			return skin;
		}

		public static bool enabled
		{
			get
			{
				return bEnabled;
			}
			set
			{
				bEnabled = value;
			}
		}

		public static int depth
		{
			get
			{
				return iDepth;
			}
			set
			{
				iDepth = value;
			}
		}

		public static GUISkin skin
		{
			get
			{
				return skinCur;
			}
			set
			{
				skinCur = ReferenceEquals(value, null) ? defaultSkin : value;
			}
		}

		public static Color color
		{
			get
			{
				return colorCur;
			}
			set
			{
				colorCur = value;
			}
		}

		// ---- the pass (driven by PlayerLoop) ----

		internal static void BeginFrame()
		{
			bEnabled = true;
			colorCur = Color.white;
			listOffsets.Clear();
			GUILayout.Reset();
			iFieldIndex = 0;
			bClickUsed = false;
			bClickOnField = false;
			bTypedUsed = false;
			Event.current.type = EventType.Repaint;
		}

		// each behaviour's OnGUI starts with no open group
		internal static void BeginBehaviour()
		{
			listOffsets.Clear();
			GUILayout.Reset();
		}

		internal static void EndFrame()
		{
			listOffsets.Clear();
			GUILayout.Reset();
			if (Input.bClick && !bClickOnField)
			{
				iFocusField = -1;
			}
			if (iFocusField >= iFieldIndex)
			{
				iFocusField = -1;
			}
			iFieldsLastFrame = iFieldIndex;
			Event.current.type = EventType.Layout;
		}

		internal static void Reset()
		{
			bEnabled = true;
			iDepth = 0;
			colorCur = Color.white;
			defaultSkin = NewDefaultSkin();
			skinCur = defaultSkin;
			listOffsets.Clear();
			GUILayout.Reset();
			iFieldIndex = 0;
			iFocusField = -1;
			iFieldsLastFrame = 0;
			Event.current.type = EventType.Layout;
		}

		internal static Vector2 CurrentOffset
		{
			get
			{
				if (listOffsets.Count == 0)
				{
					return new Vector2(0, 0);
				}
				return listOffsets[listOffsets.Count - 1];
			}
		}

		internal static void PushOffset(float x, float y)
		{
			Vector2 cur = CurrentOffset;
			listOffsets.Add(new Vector2(cur.x + x, cur.y + y));
		}

		internal static void PopOffset()
		{
			if (listOffsets.Count > 0)
			{
				listOffsets.RemoveAt(listOffsets.Count - 1);
			}
		}

		internal static Rect ToScreen(Rect r)
		{
			Vector2 cur = CurrentOffset;
			return new Rect(r.x + cur.x, r.y + cur.y, r.width, r.height);
		}

		internal static void Add(string kind, string text, Rect screenRect)
		{
			PlayerLoop.Entry entry = new PlayerLoop.Entry();
			entry.Kind = kind;
			entry.Text = text == null ? "" : text;
			entry.Rect = screenRect;
			PlayerLoop.listFrame.Add(entry);
		}

		internal static string ContentText(GUIContent content)
		{
			if (content == null)
			{
				return "";
			}
			if (!string.IsNullOrEmpty(content.text))
			{
				return content.text;
			}
			return TextureName(content.image);
		}

		static string TextureName(Texture image)
		{
			if (ReferenceEquals(image, null))
			{
				return "";
			}
			return image.name;
		}

		internal static float TextWidth(string text)
		{
			if (text == null)
			{
				return 0;
			}
			string[] lines = text.Split('\n');
			int iMax = 0;
			for (int i = 0; i < lines.Length; i++)
			{
				iMax = Math.Max(iMax, lines[i].Length);
			}
			return iMax * CHAR_WIDTH;
		}

		internal static int LineCount(string text, float width, bool bWrap)
		{
			if (string.IsNullOrEmpty(text))
			{
				return 1;
			}
			string[] lines = text.Split('\n');
			if (!bWrap)
			{
				return lines.Length;
			}
			int iCharsPerLine = Math.Max(1, (int)(width / CHAR_WIDTH));
			int iCount = 0;
			for (int i = 0; i < lines.Length; i++)
			{
				string[] words = lines[i].Split(' ');
				int iLen = 0;
				iCount++;
				for (int j = 0; j < words.Length; j++)
				{
					int iWord = words[j].Length;
					if (iLen == 0)
					{
						iLen = iWord;
					}
					else if (iLen + 1 + iWord <= iCharsPerLine)
					{
						iLen += 1 + iWord;
					}
					else
					{
						iCount++;
						iLen = iWord;
					}
					while (iLen > iCharsPerLine)
					{
						iCount++;
						iLen -= iCharsPerLine;
					}
				}
			}
			return iCount;
		}

		// ---- draw calls ----

		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill, true);
		}

		/// <summary>
		/// scaleMode and alphaBlend are ignored and the whole rect is recorded, whereas Unity fits
		/// the image inside the rect by the scale mode.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			Add("texture", TextureName(image), ToScreen(position));
		}

		public static void Label(Rect position, string text)
		{
			Add("label", text, ToScreen(position));
		}

		public static void Label(Rect position, Texture image)
		{
			Add("label", TextureName(image), ToScreen(position));
		}

		/// <summary>
		/// The style argument is ignored, here and in Box and the styled Button overloads; Unity
		/// draws with the style's font, colours and alignment.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Add("label", text, ToScreen(position));
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Add("box", text, ToScreen(position));
		}

		static bool DoButton(Rect position, string text)
		{
			Rect screen = ToScreen(position);
			Add(bEnabled ? "button" : "button(off)", text, screen);
			if (bEnabled && Input.bClick && !bClickUsed && screen.Contains(Input.vMouse))
			{
				bClickUsed = true;
				return true;
			}
			return false;
		}

		public static bool Button(Rect position, string text)
		{
			return DoButton(position, text);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return DoButton(position, text);
		}

		public static bool Button(Rect position, GUIContent content)
		{
			return DoButton(position, ContentText(content));
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			return DoButton(position, ContentText(content));
		}

		public static bool RepeatButton(Rect position, string text)
		{
			// Returns true only in the frame of a click, like Button; Unity's RepeatButton keeps
			// returning true on every frame the mouse is held down on it.
			return DoButton(position, text);
		}

		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			return DoButton(position, text);
		}

		// gets the typed text when it is the focused field (the last one clicked),
		// or, with none focused, the first field when the last pass drew at most one
		public static string TextField(Rect position, string text)
		{
			Rect screen = ToScreen(position);
			int iIndex = iFieldIndex++;
			if (text == null)
			{
				text = "";
			}
			if (Input.bClick && screen.Contains(Input.vMouse))
			{
				iFocusField = iIndex;
				bClickOnField = true;
			}
			// With no focus, a lone field still receives typing here, whereas in Unity an
			// unfocused text field takes no keys until it is clicked.
			bool bReceives = iFocusField == iIndex || (iFocusField < 0 && iIndex == 0 && iFieldsLastFrame <= 1);
			if (bEnabled && bReceives && !bTypedUsed && Input.strTyped.Length > 0)
			{
				bTypedUsed = true;
				text = ApplyTyped(text, Input.strTyped);
			}
			Add("field", text, screen);
			return text;
		}

		static string ApplyTyped(string text, string typed)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(text);
			for (int i = 0; i < typed.Length; i++)
			{
				char c = typed[i];
				if (c == '\b')
				{
					if (sb.Length > 0)
					{
						sb.Length = sb.Length - 1;
					}
				}
				else if (c != '\n' && c != '\r')
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		// ---- groups ----

		public static void BeginGroup(Rect position)
		{
			// Only shifts later rects by the group's corner; contents outside the group are still
			// recorded, whereas Unity clips them to the group's rect.
			PushOffset(position.x, position.y);
		}

		public static void BeginGroup(Rect position, GUIStyle style)
		{
			Add("group", style == null ? "" : style.name, ToScreen(position));
			PushOffset(position.x, position.y);
		}

		public static void BeginGroup(Rect position, Texture image)
		{
			Add("group", TextureName(image), ToScreen(position));
			PushOffset(position.x, position.y);
		}

		public static void EndGroup()
		{
			PopOffset();
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			// The scroll position comes back unchanged, and no scrollbars or clipping are
			// recorded; in Unity the returned value follows the user's scrolling.
			PushOffset(position.x + viewRect.x - scrollPosition.x, position.y + viewRect.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			PopOffset();
		}
	}

	public static class GUILayout
	{
		class LayoutGroup
		{
			public bool bHorizontal;
			public bool bArea;
			public float fX;
			public float fY;
			public float fWidth;
			public float fHeight;
		}

		static List<LayoutGroup> listGroups = new List<LayoutGroup>();

		internal static void Reset()
		{
			listGroups.Clear();
		}

		static LayoutGroup Current
		{
			get
			{
				if (listGroups.Count == 0)
				{
					listGroups.Add(new LayoutGroup());
				}
				return listGroups[listGroups.Count - 1];
			}
		}

		// a child of size (w, h) was placed at the group's cursor: move the cursor on
		static void Advance(LayoutGroup g, float w, float h)
		{
			if (g.bHorizontal)
			{
				g.fX += w;
				g.fWidth += w;
				g.fHeight = Math.Max(g.fHeight, h);
			}
			else
			{
				g.fY += h;
				g.fHeight += h;
				g.fWidth = Math.Max(g.fWidth, w);
			}
		}

		public static void BeginArea(Rect screenRect)
		{
			GUI.PushOffset(screenRect.x, screenRect.y);
			LayoutGroup g = new LayoutGroup();
			g.bArea = true;
			listGroups.Add(g);
		}

		public static void EndArea()
		{
			while (listGroups.Count > 0)
			{
				LayoutGroup g = listGroups[listGroups.Count - 1];
				listGroups.RemoveAt(listGroups.Count - 1);
				if (g.bArea)
				{
					break;
				}
			}
			GUI.PopOffset();
		}

		public static void BeginHorizontal()
		{
			LayoutGroup parent = Current;
			LayoutGroup g = new LayoutGroup();
			g.bHorizontal = true;
			g.fX = parent.fX;
			g.fY = parent.fY;
			listGroups.Add(g);
		}

		public static void EndHorizontal()
		{
			if (listGroups.Count == 0)
			{
				return;
			}
			LayoutGroup g = listGroups[listGroups.Count - 1];
			listGroups.RemoveAt(listGroups.Count - 1);
			Advance(Current, g.fWidth, g.fHeight);
		}

		public static void Label(string text, GUIStyle style)
		{
			LayoutGroup g = Current;
			// Size comes from 7 px a character and 16 px a line, ignoring the style, where Unity
			// measures with the style's font and padding; "Hello" gives 35 by 16.
			float w = GUI.TextWidth(text);
			float h = GUI.LineCount(text, w, false) * 16f;
			GUI.Add("label", text, GUI.ToScreen(new Rect(g.fX, g.fY, w, h)));
			Advance(g, w, h);
		}
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }

		public GUIStyleState()
		{
			textColor = Color.black;
		}
	}

	public class GUIStyle
	{
		public string name { get; set; }
		public TextAnchor alignment { get; set; }
		public GUIStyleState normal { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState hover { get; set; }
		public bool wordWrap { get; set; }

		public GUIStyle()
		{
			name = "";
			normal = new GUIStyleState();
			active = new GUIStyleState();
			hover = new GUIStyleState();
		}

		public GUIStyle(GUIStyle other) : this()
		{
			if (other == null)
			{
				return;
			}
			name = other.name;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			normal = CopyState(other.normal);
			active = CopyState(other.active);
			hover = CopyState(other.hover);
		}

		static GUIStyleState CopyState(GUIStyleState src)
		{
			GUIStyleState state = new GUIStyleState();
			if (src != null)
			{
				state.background = src.background;
				state.textColor = src.textColor;
			}
			return state;
		}

		// 7 px a character; min is the longest word, max the longest line
		public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
		{
			string text = content == null ? "" : content.text;
			if (text == null)
			{
				text = "";
			}
			maxWidth = GUI.TextWidth(text);
			string[] words = text.Split(new char[] { ' ', '\n' });
			int iLongest = 0;
			for (int i = 0; i < words.Length; i++)
			{
				iLongest = Math.Max(iLongest, words[i].Length);
			}
			minWidth = iLongest * 7f;
		}

		// lines after wrapping at the width, 16 px a line
		public float CalcHeight(GUIContent content, float width)
		{
			string text = content == null ? "" : content.text;
			return GUI.LineCount(text, width, true) * 16f;
		}

		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.GetStyle(str);
		}
	}

	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> dicStyles = new Dictionary<string, GUIStyle>();

		// the named style, made on first use of the name
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style;
			// Unity logs a warning for a name its skin lacks; here any name silently gets a fresh
			// default style.
			if (!dicStyles.TryGetValue(styleName, out style))
			{
				style = new GUIStyle();
				style.name = styleName;
				dicStyles[styleName] = style;
			}
			return style;
		}

		public GUIStyle box
		{
			get
			{
				return GetStyle("box");
			}
		}
	}

	public class GUIContent
	{
		public string text { get; set; }
		public Texture image { get; set; }

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(Texture image)
		{
			text = "";
			this.image = image;
		}
	}

	public static class GUIUtility
	{
		// nothing is drawn rotated: no effect on the frame list
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
		}
	}

	/// <summary>
	/// Only Repaint and Layout exist here, where Unity also has mouse and keyboard event types;
	/// BeginFrame marks each pass Repaint and EndFrame sets Layout.
	/// </summary>
	public enum EventType
	{
		Repaint = 7,
		Layout = 8
	}

	public class Event
	{
		static Event eventCurrent = new Event();
		EventType eType = EventType.Layout;

		public static Event current
		{
			get
			{
				return eventCurrent;
			}
		}

		public EventType type
		{
			get
			{
				return eType;
			}
			set
			{
				eType = value;
			}
		}

		// in the coordinates of the innermost open group, as the engine gives it
		public Vector2 mousePosition
		{
			get
			{
				Vector2 offset = GUI.CurrentOffset;
				return new Vector2(Input.vMouse.x - offset.x, Input.vMouse.y - offset.y);
			}
		}
	}

	public enum ScaleMode
	{
		StretchToFill,
		ScaleToFit
	}

	public enum TextAnchor
	{
		UpperLeft,
		MiddleLeft,
		MiddleCenter,
		MiddleRight
	}
}
