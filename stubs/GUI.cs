/*
 * Stand-in for Unity's immediate-mode GUI: labels and buttons are drawn as lines of text (see
 * Engine.Draw); no layout is computed, and CalcSize estimates a size from the font and the text.
 */
namespace UnityEngine {
	public enum TextAnchor { UpperCenter, MiddleCenter }

	public class GUIContent {
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	public class RectOffset {
		public int left, right, top, bottom;

		public RectOffset() {}

		public RectOffset(int left, int right, int top, int bottom) {
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }

		public int vertical { get { return top + bottom; } }
	}

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle {
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
		public RectOffset padding = new RectOffset(), margin = new RectOffset();
		public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState(), hover = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onActive = new GUIStyleState(), onHover = new GUIStyleState();

		public GUIStyle() {}

		public GUIStyle(GUIStyle other) {
			name = other.name;
			fontSize = other.fontSize;
			alignment = other.alignment;
			padding = other.padding;
			margin = other.margin;
		}

		public Vector2 CalcSize(GUIContent content) {
			int size = fontSize > 0 ? fontSize : 14;
			return new Vector2(content.text.Length * size * 0.6f + padding.horizontal, size * 1.2f + padding.vertical);
		}
	}

	public class GUISkin : Object {
		public GUIStyle box = new GUIStyle { name = "box" }, label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" }, toggle = new GUIStyle { name = "toggle" };
		public GUIStyle[] customStyles;
	}

	public static class GUI {
		public static GUISkin skin = new GUISkin();

		public static void Label(Rect position, string text) { Label(position, text, skin.label); }

		public static void Label(Rect position, string text, GUIStyle style) { Engine.Draw(style.name + ": " + text); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Engine.Button(text, style); }

		public static void BeginGroup(Rect position) {}

		public static void EndGroup() {}
	}

	public static class GUILayout {
		public static void BeginArea(Rect screenRect) {}

		public static void BeginArea(Rect screenRect, GUIStyle style) {}

		public static void EndArea() {}

		public static void BeginVertical() {}

		public static void EndVertical() {}

		public static void BeginHorizontal() {}

		public static void EndHorizontal() {}

		public static void FlexibleSpace() {}

		public static void Label(string text) { Label(text, GUI.skin.label); }

		public static void Label(string text, GUIStyle style) { GUI.Label(new Rect(), text, style); }

		public static bool Button(string text) { return Button(text, GUI.skin.button); }

		public static bool Button(string text, GUIStyle style) { return GUI.Button(new Rect(), text, style); }
	}
}
