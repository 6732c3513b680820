// Engine stand-in (replaces Unity's UnityEngine library, which is not rebuilt here): the
// host-facing side (not Unity API). The host registers scene builders, loads a scene, feeds input,
// runs frames, and reads the draw list and the events.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	/// <summary>One recorded draw of a frame; Rect in screen pixels, top-left origin.</summary>
	public class DrawItem {
		public string Kind;
		public string Name;
		public Rect Rect;
		public Color Color;
		public float Angle;

		internal static string Num(float _F) { return _F.ToString("0.##", CultureInfo.InvariantCulture); }

		/// <summary>e.g. `texture Images/Fx/BTN04 x=966 y=10 w=48 h=48`, `label "Play" x=.. a=0.5 rot=-3`.</summary>
		public override string ToString() {
			string s = Kind + " " + (Kind == "texture" || Kind == "guitexture" ? Name : "\"" + Name + "\"")
				+ " x=" + Num(Rect.x) + " y=" + Num(Rect.y) + " w=" + Num(Rect.width) + " h=" + Num(Rect.height);
			if (Color.a < 1) {
				s += " a=" + Num(Color.a);
			}
			if (Angle != 0) {
				s += " rot=" + Num(Angle);
			}
			return s;
		}
	}

	public static class Host {
		static List<string> s_Events = new List<string>();

		/// <summary>
		/// The builder creates the scene's objects. Awake of the scripts it adds runs after it returns,
		/// in add order, so it can set Inspector values right after AddComponent.
		/// </summary>
		public static void RegisterScene(string _Name, System.Action _Builder) { Engine.RegisterScene(_Name, _Builder); }
		/// <summary>Loads now, as the end-of-frame load does (e.g. the first scene).</summary>
		public static void LoadScene(string _Name) { Engine.LoadScene(_Name); }
		/// <summary>Runs frames of 1/60 s; stops early after Application.Quit.</summary>
		public static void RunFrames(int _Count) {
			for (int i = 0; i < _Count && !Engine.s_Quit; i++) {
				Engine.Frame();
			}
		}
		public static void RunSeconds(float _Seconds) { RunFrames((int)System.Math.Ceiling(_Seconds * 60)); }

		/// <summary>Mouse input in top-left screen pixels; queued, one button change a frame.</summary>
		public static void MouseDown(float _X, float _Y) { Engine.s_InputQueue.Add(new object[] { "down", _X, _Y }); }
		public static void MouseMove(float _X, float _Y) { Engine.s_InputQueue.Add(new object[] { "move", _X, _Y }); }
		public static void MouseUp(float _X, float _Y) { Engine.s_InputQueue.Add(new object[] { "up", _X, _Y }); }
		/// <summary>GetKeyDown is true in the next frame only.</summary>
		public static void KeyDown(KeyCode _Key) { Engine.s_InputQueue.Add(new object[] { "key", _Key }); }

		/// <summary>The last complete frame's items.</summary>
		public static List<DrawItem> DrawList { get { return Engine.s_DrawList; } }
		/// <summary>Every event since Reset, in order.</summary>
		public static List<string> Events { get { return s_Events; } }
		public static event System.Action<string> OnEvent;
		public static void AddEvent(string _Event) {
			s_Events.Add(_Event);
			if (OnEvent != null) {
				OnEvent(_Event);
			}
		}
		public static bool QuitRequested { get { return Engine.s_Quit; } }

		/// <summary>
		/// Destroys every object (persistent ones too, without messages); clears time, input, events,
		/// draw list, quit flag, coroutines, pending load and resource cache. Keeps the registered
		/// scenes, screen size, platform and persistentDataPath.
		/// </summary>
		public static void Reset() {
			Engine.Reset();
			s_Events.Clear();
		}
	}
}
