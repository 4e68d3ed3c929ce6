// A stand-in for the Unity engine: immediate-mode GUI, screen texts and plain values. A button
// answers the frame's click in the click pass; the draw pass keeps what is drawn in draw order.
using System.Globalization;

namespace UnityEngine {
	public static class GUI {
		/// <summary>
		/// This stub ignores the style and only hit-tests in the click pass. Unity draws the button
		/// with the style and returns true when it is clicked.
		/// </summary>
		public static bool Button(Rect position, Texture2D image, GUIStyle style) {
			if (Engine.Clicking) {
				float x = Input.mousePosition.x;
				float y = Screen.height - Input.mousePosition.y;
				return x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height;
			}
			Draw("button", image?.name, position);
			return false;
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Draw("label", text, position);
		}

		public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode = ScaleMode.StretchToFill) {
			Draw("texture", image?.name, position);
		}

		static void Draw(string kind, string name, Rect position) {
			if (!Engine.Clicking) {
				Engine.Drawn.Add((kind, name, position));
			}
		}
	}

	public class GUIText : Behaviour {
		public string text;
		public int fontSize;
		public Color color;
	}

	public class GUIStyle {
		public FontStyle fontStyle;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public enum FontStyle { Normal, Bold }

	public enum ScaleMode { StretchToFill }

	public class Texture2D : Object {
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString() {
			// Unity labels each value and rounds to two decimals; this stub prints the bare
			// numbers.
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}, {3})", x, y, width, height);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static Color white = new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public struct Vector3 {
		public float x, y, z;

		public static Vector3 zero = new Vector3();

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
}
