// Engine stand-in (replaces Unity's UnityEngine library, which is not rebuilt here): value types,
// enums, Mathf, Random, Screen and Time.
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;
		public Vector2(float _X, float _Y) { x = _X; y = _Y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y); } }
		public static float Distance(Vector2 _A, Vector2 _B) { return (_A - _B).magnitude; }
		public static Vector2 operator +(Vector2 _A, Vector2 _B) { return new Vector2(_A.x + _B.x, _A.y + _B.y); }
		public static Vector2 operator -(Vector2 _A, Vector2 _B) { return new Vector2(_A.x - _B.x, _A.y - _B.y); }
		public static Vector2 operator *(Vector2 _A, float _D) { return new Vector2(_A.x * _D, _A.y * _D); }
		public static Vector2 operator /(Vector2 _A, float _D) { return new Vector2(_A.x / _D, _A.y / _D); }
		/// <summary>
		/// Compares exactly, field by field. Unity's Vector2 == treats vectors that lie within a
		/// tiny distance of each other as equal, so values that differ only by float rounding are
		/// unequal here.
		/// </summary>
		public static bool operator ==(Vector2 _A, Vector2 _B) { return _A.x == _B.x && _A.y == _B.y; }
		public static bool operator !=(Vector2 _A, Vector2 _B) { return !(_A == _B); }
		public static implicit operator Vector2(Vector3 _V) { return new Vector2(_V.x, _V.y); }
		public static implicit operator Vector3(Vector2 _V) { return new Vector3(_V.x, _V.y, 0); }
		public override bool Equals(object _O) { return _O is Vector2 && this == (Vector2)_O; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;
		public Vector3(float _X, float _Y, float _Z) { x = _X; y = _Y; z = _Z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator +(Vector3 _A, Vector3 _B) { return new Vector3(_A.x + _B.x, _A.y + _B.y, _A.z + _B.z); }
		public static Vector3 operator -(Vector3 _A, Vector3 _B) { return new Vector3(_A.x - _B.x, _A.y - _B.y, _A.z - _B.z); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		/// <summary>
		/// This stub's Quaternion has no components at all, whereas Unity's identity holds x, y, z,
		/// w = 0, 0, 0, 1.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	/// <summary>Carries only the GUI rotation angle (degrees) set by GUIUtility.RotateAroundPivot.</summary>
	public struct Matrix4x4 {
		internal float m_Angle;
		public static Matrix4x4 identity { get { return new Matrix4x4(); } }
	}

	public struct Rect {
		float m_X, m_Y, m_W, m_H;
		public Rect(float _X, float _Y, float _Width, float _Height) { m_X = _X; m_Y = _Y; m_W = _Width; m_H = _Height; }
		public float x { get { return m_X; } set { m_X = value; } }
		public float y { get { return m_Y; } set { m_Y = value; } }
		public float width { get { return m_W; } set { m_W = value; } }
		public float height { get { return m_H; } set { m_H = value; } }
		public float xMin { get { return m_X; } }
		public float yMin { get { return m_Y; } }
		public float xMax { get { return m_X + m_W; } }
		public float yMax { get { return m_Y + m_H; } }
		public Vector2 center { get { return new Vector2(m_X + m_W / 2, m_Y + m_H / 2); } }
		public void Set(float _X, float _Y, float _Width, float _Height) { m_X = _X; m_Y = _Y; m_W = _Width; m_H = _Height; }
		public bool Contains(Vector2 _P) { return _P.x >= xMin && _P.x < xMax && _P.y >= yMin && _P.y < yMax; }
		public bool Contains(Vector3 _P) { return Contains(new Vector2(_P.x, _P.y)); }
		public static bool operator ==(Rect _A, Rect _B) { return _A.m_X == _B.m_X && _A.m_Y == _B.m_Y && _A.m_W == _B.m_W && _A.m_H == _B.m_H; }
		public static bool operator !=(Rect _A, Rect _B) { return !(_A == _B); }
		public override bool Equals(object _O) { return _O is Rect && this == (Rect)_O; }
		public override int GetHashCode() { return m_X.GetHashCode() ^ (m_Y.GetHashCode() << 2) ^ (m_W.GetHashCode() << 4) ^ (m_H.GetHashCode() << 6); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_X, m_Y, m_W, m_H); }
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float _R, float _G, float _B, float _A) { r = _R; g = _G; b = _B; a = _A; }
		public Color(float _R, float _G, float _B) : this(_R, _G, _B, 1) { }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		/// <summary>
		/// Compares each channel exactly, while Unity compares colors approximately as
		/// four-component vectors, so tiny float differences make colors unequal here.
		/// </summary>
		public static bool operator ==(Color _A, Color _B) { return _A.r == _B.r && _A.g == _B.g && _A.b == _B.b && _A.a == _B.a; }
		public static bool operator !=(Color _A, Color _B) { return !(_A == _B); }
		public override bool Equals(object _O) { return _O is Color && this == (Color)_O; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() << 4) ^ (a.GetHashCode() << 6); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Space = 32, Escape = 27,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public enum SystemLanguage {
		ChineseSimplified, Danish, English, French, German, Korean, Norwegian, Portuguese, Russian, Spanish, Swedish
	}

	public enum ScaleMode { ScaleToFit }

	public enum TextureFormat { ARGB32 }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Mathf {
		public const float PI = (float)System.Math.PI;
		public static float Max(float _A, float _B) { return _A > _B ? _A : _B; }
		public static int Max(int _A, int _B) { return _A > _B ? _A : _B; }
		public static float Min(float _A, float _B) { return _A < _B ? _A : _B; }
		public static int Min(int _A, int _B) { return _A < _B ? _A : _B; }
		public static float Abs(float _F) { return System.Math.Abs(_F); }
		/// <summary>Rounds half to even, as Unity does.</summary>
		public static int RoundToInt(float _F) { return (int)System.Math.Round(_F); }
		public static int FloorToInt(float _F) { return (int)System.Math.Floor(_F); }
		public static float Floor(float _F) { return (float)System.Math.Floor(_F); }
		public static float Round(float _F) { return (float)System.Math.Round(_F); }
		public static float Sin(float _F) { return (float)System.Math.Sin(_F); }
		public static float Cos(float _F) { return (float)System.Math.Cos(_F); }
		public static float Exp(float _Power) { return (float)System.Math.Exp(_Power); }
		public static float Sqrt(float _F) { return (float)System.Math.Sqrt(_F); }
		public static float Sign(float _F) { return _F >= 0 ? 1 : -1; }
	}

	/// <summary>Fixed seed, so runs repeat; Host.Reset seeds it again.</summary>
	public static class Random {
		internal static System.Random s_Rnd = new System.Random(0);
		/// <summary>
		/// Never returns _Max, because NextDouble stays below 1. Unity's float Range includes both
		/// ends.
		/// </summary>
		public static float Range(float _Min, float _Max) { return _Min + (float)s_Rnd.NextDouble() * (_Max - _Min); }
	}

	/// <summary>Size set by the host (default 1024 x 768).</summary>
	public static class Screen {
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		/// <summary>
		/// Always 96 in this stub. Unity reports the device's actual screen density, or 0 when it
		/// is unknown.
		/// </summary>
		public static float dpi { get { return 96; } }
	}

	/// <summary>Game time: 1/60 s a frame, FixedUpdate steps of 0.02 s; never the wall clock.</summary>
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
	}
}
