// Engine stand-in (replaces Unity's UnityEngine library, which is not rebuilt here): immediate GUI,
// GUI elements, Graphics and Input. Nothing is rendered: each draw call is recorded in the draw list.
using System.Collections.Generic;

namespace UnityEngine {
	public class GUIContent {
		public string text;
		public GUIContent(string _Text) { text = _Text; }
	}

	public class GUIStyle {
		public int fontSize { get; set; } = 16;
		/// <summary>Plain measure: 0.6 * fontSize a character, 1.2 * fontSize a line.</summary>
		public Vector2 CalcSize(GUIContent _Content) {
			string[] lines = (_Content.text ?? "").Split('\n');
			int widest = 0;
			foreach (string l in lines) {
				widest = System.Math.Max(widest, l.Length);
			}
			return new Vector2(0.6f * fontSize * widest, 1.2f * fontSize * lines.Length);
		}
	}

	public class GUISkin: ScriptableObject {
		public Font font { get; set; } = new Font();
		public GUIStyle label { get; set; } = new GUIStyle();
		public GUIStyle GetStyle(string _StyleName) { return label; }
	}

	public static class GUI {
		internal static readonly GUISkin s_DefaultSkin = new GUISkin();
		static GUISkin s_Skin;
		public static Color color { get; set; } = Color.white;
		/// <summary>Never null: the default skin when none is set.</summary>
		public static GUISkin skin { get { return s_Skin ?? s_DefaultSkin; } set { s_Skin = value; } }
		public static Matrix4x4 matrix { get; set; }

		public static void Label(Rect _Position, string _Text) { Engine.Draw("label", _Text, _Position); }
		public static void DrawTexture(Rect _Position, Texture _Image) { Engine.Draw("texture", Engine.TexName(_Image), _Position); }
		public static void DrawTexture(Rect _Position, Texture _Image, ScaleMode _ScaleMode) { DrawTexture(_Position, _Image); }

		/// <summary>
		/// Returns the text, edited by the host's key presses while it has the keyboard focus (a press
		/// inside it gives the focus). Text areas are told apart by their call order in the frame.
		/// </summary>
		public static string TextArea(Rect _Position, string _Text) {
			int id = Engine.s_TextAreaCount++;
			Vector3 m = Input.mousePosition;
			if (Input.GetButtonDown("Fire1") && _Position.Contains(new Vector2(m.x, Screen.height - m.y))) {
				Engine.s_Focus = id;
			}
			if (Engine.s_Focus == id) {
				foreach (char c in Engine.s_Typed) {
					if (c != '\b') {
						_Text += c;
					} else if (_Text.Length > 0) {
						_Text = _Text.Substring(0, _Text.Length - 1);
					}
				}
			}
			Engine.Draw("textarea", _Text, _Position);
			return _Text;
		}
	}

	public static class GUIUtility {
		/// <summary>Only the angle is kept (in GUI.matrix); the pivot is ignored.</summary>
		public static void RotateAroundPivot(float _Angle, Vector2 _PivotPoint) {
			Matrix4x4 m = GUI.matrix;
			m.m_Angle += _Angle;
			GUI.matrix = m;
		}
	}

	public static class Graphics {
		public static void DrawTexture(Rect _ScreenRect, Texture _Texture, Material _Mat) {
			Engine.Draw("texture", Engine.TexName(_Texture), _ScreenRect);
		}
		public static void DrawTexture(Rect _ScreenRect, Texture _Texture, int _LeftBorder, int _RightBorder, int _TopBorder, int _BottomBorder) {
			Engine.Draw("texture", Engine.TexName(_Texture), _ScreenRect);
		}
	}

	/// <summary>Base of GUITexture and GUIText; screen rects have a bottom-left origin.</summary>
	public class GUIElement: Behaviour {
		public virtual Rect GetScreenRect() { return new Rect(); }
		public bool HitTest(Vector3 _ScreenPosition) { return GetScreenRect().Contains(_ScreenPosition); }
	}

	/// <summary>
	/// Placed by transform.position in viewport units plus pixelInset (Unity's legacy rule; a zero
	/// scale leaves pixelInset alone). The default colour is grey 0.5 (drawn as is).
	/// </summary>
	public class GUITexture: GUIElement {
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public override Rect GetScreenRect() {
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = Screen.width, h = Screen.height;
			Rect i = pixelInset;
			return new Rect(p.x * w - s.x * w / 2 + i.x, p.y * h - s.y * h / 2 + i.y, i.width + s.x * w, i.height + s.y * h);
		}
	}

	/// <summary>Anchored at its top-left at transform.position (viewport units).</summary>
	public class GUIText: GUIElement {
		Material m_Material;
		public string text { get; set; } = "";
		public Font font { get; set; }
		/// <summary>Unset, it is the font's material (shared, as in Unity).</summary>
		public Material material {
			get { return m_Material ?? (font != null ? font.material : (m_Material = new Material())); }
			set { m_Material = value; }
		}
		public override Rect GetScreenRect() {
			Vector3 p = transform.position;
			Vector2 size = GUI.s_DefaultSkin.label.CalcSize(new GUIContent(text));
			float x = p.x * Screen.width, top = p.y * Screen.height;
			return new Rect(x, top - size.y, size.x, size.y);
		}
	}

	/// <summary>Mouse (left button = "Fire1") and keys, fed by the host through Host.MouseDown etc.</summary>
	public static class Input {
		internal static Vector2 s_Mouse;
		internal static bool s_Button, s_Down, s_Up;
		internal static List<KeyCode> s_Keys = new List<KeyCode>();

		/// <summary>Bottom-left origin.</summary>
		public static Vector3 mousePosition { get { return new Vector3(s_Mouse.x, Screen.height - s_Mouse.y, 0); } }
		public static bool GetButtonDown(string _ButtonName) { return s_Down; }
		public static bool GetButtonUp(string _ButtonName) { return s_Up; }
		public static bool GetButton(string _ButtonName) { return s_Button; }
		public static bool GetKeyDown(KeyCode _Key) { return s_Keys.Contains(_Key); }
	}
}
