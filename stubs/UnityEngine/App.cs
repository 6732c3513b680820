// Engine stand-in (replaces Unity's UnityEngine library, which is not rebuilt here): Application,
// Debug and Resources. Whatever would leave the program (URLs, quit, screenshots) is recorded as a
// host event instead.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		internal static LogCallback s_LogCallback;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.OSXPlayer;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static bool isWebPlayer { get { return false; } }
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get; set; } = "";
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string _Name) { Engine.s_PendingLoad = _Name; }
		public static AsyncOperation LoadLevelAsync(string _LevelName) {
			LoadLevel(_LevelName);
			return new AsyncOperation();
		}
		public static void OpenURL(string _Url) { Host.AddEvent("url " + _Url); }
		public static void ExternalEval(string _Script) { Host.AddEvent("eval " + _Script); }
		/// <summary>
		/// Once: OnApplicationQuit on live scripts (which may call Quit again), event "quit"; the host
		/// stops running frames after this one.
		/// </summary>
		public static void Quit() {
			if (Engine.s_Quit) {
				return;
			}
			Engine.s_Quit = true;
			Engine.SendToAll("OnApplicationQuit", false);
			Host.AddEvent("quit");
		}
		/// <summary>
		/// No renderer: captures the frame being drawn by writing its draw list, one item a line, once
		/// the frame is complete.
		/// </summary>
		public static void CaptureScreenshot(string _Filename) {
			Engine.s_PendingCapture = _Filename;
		}
		internal static void WriteCapture(string _Filename) {
			List<string> lines = new List<string>();
			foreach (DrawItem d in Host.DrawList) {
				lines.Add(d.ToString());
			}
			File.WriteAllLines(_Filename, lines);
			Host.AddEvent("capture " + _Filename);
		}
		/// <summary>One handler, replaced by the next registration, as in Unity.</summary>
		public static void RegisterLogCallback(LogCallback _Handler) { s_LogCallback = _Handler; }
	}

	/// <summary>Logs are kept in a list; errors and exceptions are also host events.</summary>
	public static class Debug {
		internal static List<string> s_Log = new List<string>();

		public static void Log(object _Message) { Write(_Message + "", "", LogType.Log); }
		public static void LogError(object _Message) { Write(_Message + "", "", LogType.Error); }
		public static void LogException(System.Exception _Exception) {
			Write(_Exception.GetType().Name + ": " + _Exception.Message, _Exception.StackTrace ?? "", LogType.Exception);
		}

		static void Write(string _Condition, string _StackTrace, LogType _Type) {
			s_Log.Add(_Type + ": " + _Condition);
			if (_Type == LogType.Error || _Type == LogType.Exception) {
				Host.AddEvent("error " + _Condition);
			}
			if (Application.s_LogCallback != null) {
				Application.s_LogCallback(_Condition, _StackTrace, _Type);
			}
		}
	}

	/// <summary>
	/// Loads Resources/&lt;path&gt;.txt/.json/.bytes (TextAsset), .png (Texture2D), .wav (AudioClip)
	/// from the folder next to the Game assembly; null when missing. Names match case-insensitively,
	/// as in Unity. Loaded objects are cached per path.
	/// </summary>
	public static class Resources {
		internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static string s_Root;

		public static Object Load(string _Path) {
			Object o;
			// A miss is cached too; a destroyed asset is loaded again.
			if (s_Cache.TryGetValue(_Path, out o) && ((object)o == null || o)) {
				return o;
			}
			o = null;
			foreach (string ext in new string[] { ".txt", ".json", ".bytes", ".png", ".wav" }) {
				string file = Find(_Path + ext);
				if (file == null) {
					continue;
				}
				byte[] data = File.ReadAllBytes(file);
				if (ext == ".png") {
					o = new Texture2D { width = PngSize(data, 16), height = PngSize(data, 20) };
				} else if (ext == ".wav") {
					int rate = data.Length >= 44 ? System.BitConverter.ToInt32(data, 28) : 0;
					o = new AudioClip { m_Length = rate > 0 ? (data.Length - 44) / (float)rate : 0 };
				} else {
					o = new TextAsset { bytes = data, text = new StreamReader(new MemoryStream(data)).ReadToEnd() };
				}
				o.name = _Path;
				break;
			}
			s_Cache[_Path] = o;
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static int PngSize(byte[] _Data, int _At) {
			if (_Data == null || _Data.Length < _At + 4) {
				return 0;
			}
			return (_Data[_At] << 24) | (_Data[_At + 1] << 16) | (_Data[_At + 2] << 8) | _Data[_At + 3];
		}

		/// <summary>The file for a relative path, matching each part case-insensitively when not exact.</summary>
		static string Find(string _Rel) {
			if (s_Root == null) {
				string dir = System.AppContext.BaseDirectory;
				foreach (System.Reflection.Assembly a in System.AppDomain.CurrentDomain.GetAssemblies()) {
					if (a.GetName().Name == "Game" && a.Location != "") {
						dir = Path.GetDirectoryName(a.Location);
					}
				}
				s_Root = Path.Combine(dir, "Resources");
			}
			string path = Path.Combine(s_Root, _Rel);
			if (File.Exists(path)) {
				return path;
			}
			path = s_Root;
			foreach (string part in _Rel.Split('/')) {
				string found = null;
				if (Directory.Exists(path)) {
					foreach (string e in Directory.EnumerateFileSystemEntries(path)) {
						if (string.Equals(Path.GetFileName(e), part, System.StringComparison.OrdinalIgnoreCase)) {
							found = e;
						}
					}
				}
				if (found == null) {
					return null;
				}
				path = found;
			}
			return File.Exists(path) ? path : null;
		}
	}
}
