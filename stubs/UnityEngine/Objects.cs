// Engine stand-in (replaces Unity's UnityEngine library, which is not rebuilt here): objects,
// game objects, components and scripts.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>Base of engine objects. A destroyed object compares equal to null, as in Unity.</summary>
	public class Object {
		internal bool m_Destroyed;
		string m_Name = "";
		/// <summary>A component's name is its game object's.</summary>
		public string name {
			get {
				Component c = this as Component;
				return (object)c != null && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
			}
			set { m_Name = value; }
		}

		static bool IsNull(Object _O) { return (object)_O == null || _O.m_Destroyed; }
		public static bool operator ==(Object _A, Object _B) {
			if (IsNull(_A) || IsNull(_B)) {
				return IsNull(_A) && IsNull(_B);
			}
			return ReferenceEquals(_A, _B);
		}
		public static bool operator !=(Object _A, Object _B) { return !(_A == _B); }
		public static implicit operator bool(Object _O) { return !IsNull(_O); }
		public override bool Equals(object _O) { return ReferenceEquals(this, _O); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Destroys at once: a game object with its components (OnDestroy called), a component, or an asset.</summary>
		public static void Destroy(Object _Obj) {
			if (IsNull(_Obj)) {
				return;
			}
			if (_Obj is GameObject) {
				Engine.DestroyGameObject((GameObject)_Obj, true);
			} else if (_Obj is Component) {
				Engine.DestroyComponent((Component)_Obj, true);
			} else {
				_Obj.m_Destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object _Target) {
			GameObject go = _Target is Component ? ((Component)_Target).gameObject : _Target as GameObject;
			if (go != null) {
				go.m_Persistent = true;
			}
		}

		/// <summary>Clones a game object with copies of its components (name + "(Clone)"); its scripts get Awake.</summary>
		public static Object Instantiate(Object _Original) {
			GameObject src = _Original as GameObject;
			if (src == null) {
				Object copy = (Object)_Original.MemberwiseClone();
				copy.name = _Original.name + "(Clone)";
				return copy;
			}
			GameObject go = new GameObject(src.name + "(Clone)");
			go.m_Active = src.m_Active;
			go.m_Components.Clear();
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (Component c in src.m_Components) {
				Component copy = (Component)c.MemberwiseClone();
				copy.m_GameObject = go;
				copy.m_Destroyed = false;
				if (copy is Transform) {
					go.m_Transform = (Transform)copy;
				}
				if (copy is MonoBehaviour) {
					MonoBehaviour mb = (MonoBehaviour)copy;
					mb.m_Awoken = false;
					mb.m_Started = false;
					scripts.Add(mb);
				}
				go.m_Components.Add(copy);
			}
			foreach (MonoBehaviour mb in scripts) {
				Engine.AddScript(mb);
			}
			return go;
		}

		public static Object Instantiate(Object _Original, Vector3 _Position, Quaternion _Rotation) {
			Object o = Instantiate(_Original);
			if (o is GameObject) {
				((GameObject)o).transform.position = _Position;
			}
			return o;
		}
	}

	public class GameObject: Object {
		internal List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_Active = true;
		internal bool m_Persistent;

		public GameObject() : this("New Game Object") { }
		public GameObject(string _Name) {
			name = _Name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		/// <summary>Inactive objects are not found, not updated and not drawn.</summary>
		public bool active { get { return m_Active; } set { m_Active = value; } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() where T: Component {
			foreach (Component c in m_Components) {
				if (c is T && !c.m_Destroyed) {
					return (T)c;
				}
			}
			return null;
		}

		/// <summary>Adds a component by class name: a UnityEngine type, or a class of any loaded assembly.</summary>
		public Component AddComponent(string _ClassName) {
			System.Type t = Engine.FindComponentType(_ClassName);
			if (t == null) {
				Debug.LogError("AddComponent: no component class named " + _ClassName);
				return null;
			}
			return AddComponent(t);
		}

		public T AddComponent<T>() where T: Component {
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(System.Type _Type) {
			Component c = (Component)System.Activator.CreateInstance(_Type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour) {
				Engine.AddScript((MonoBehaviour)c);
			}
			return c;
		}

		/// <summary>The active object with exactly this name, or null.</summary>
		public static GameObject Find(string _Name) {
			foreach (GameObject go in Engine.s_Objects) {
				if (go.m_Active && !go.m_Destroyed && go.name == _Name) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component: Object {
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }
		public GUIText guiText { get { return m_GameObject.guiText; } }
	}

	/// <summary>
	/// Position and scale (no rotation); localScale defaults to (1,1,1). As in Unity, a new parent
	/// keeps the world position and scale, and a zero parent scale collapses the local ones to 0.
	/// </summary>
	public class Transform: Component {
		Transform m_Parent;
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Transform parent {
			get { return m_Parent; }
			set {
				Vector3 p = position, s = lossyScale;
				m_Parent = value;
				position = p;
				localScale = m_Parent == null ? s : Div(s, m_Parent.lossyScale);
			}
		}
		public Vector3 lossyScale {
			get { return m_Parent == null ? localScale : Mul(m_Parent.lossyScale, localScale); }
		}
		public Vector3 position {
			get { return m_Parent == null ? localPosition : m_Parent.position + Mul(m_Parent.lossyScale, localPosition); }
			set { localPosition = m_Parent == null ? value : Div(value - m_Parent.position, m_Parent.lossyScale); }
		}
		static Vector3 Mul(Vector3 _A, Vector3 _B) {
			return new Vector3(_A.x * _B.x, _A.y * _B.y, _A.z * _B.z);
		}
		static float Div(float _A, float _B) {
			return _B == 0 ? 0 : _A / _B;
		}
		static Vector3 Div(Vector3 _A, Vector3 _B) {
			return new Vector3(Div(_A.x, _B.x), Div(_A.y, _B.y), Div(_A.z, _B.z));
		}
	}

	public class Behaviour: Component {
		public bool enabled { get; set; } = true;
	}

	/// <summary>
	/// Base of scripts. The loop calls their messages by name (Awake, Start, Update, FixedUpdate,
	/// OnGUI, OnDestroy, OnApplicationQuit, OnLevelWasLoaded).
	/// </summary>
	public class MonoBehaviour: Behaviour {
		internal bool m_Awoken;
		internal bool m_Started;

		public Coroutine StartCoroutine(IEnumerator _Routine) {
			Engine.StartCoroutine(this, _Routine);
			return new Coroutine();
		}
	}

	public class YieldInstruction { }
	public class Coroutine: YieldInstruction { }
	public class AsyncOperation: YieldInstruction { }
	public class WaitForSeconds: YieldInstruction {
		internal float m_Seconds;
		public WaitForSeconds(float _Seconds) { m_Seconds = _Seconds; }
	}

	public class ParticleEmitter: Component {
		public bool emit { get; set; }
	}

	public class ParticleAnimator: Component {
		Color[] m_Colors = new Color[5];
		/// <summary>Returns a copy, as Unity does.</summary>
		public Color[] colorAnimation { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }
	}

	public class ScriptableObject: Object { }

	public class Texture: Object {
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D: Texture {
		internal Texture2D() { }
		public Texture2D(int _Width, int _Height, TextureFormat _Format, bool _Mipmap) { width = _Width; height = _Height; }
		/// <summary>
		/// Reads the size from the PNG header. The name is the path of the TextAsset the bytes came
		/// from (Unity leaves it empty), so that the draw list tells the pictures apart.
		/// </summary>
		public bool LoadImage(byte[] _Data) {
			foreach (Object o in Resources.s_Cache.Values) {
				if (o is TextAsset && ((TextAsset)o).bytes == _Data) {
					name = o.name;
				}
			}
			width = Resources.PngSize(_Data, 16);
			height = Resources.PngSize(_Data, 20);
			return true;
		}
		public void SetPixels(Color[] _Colors) { }
		public void Apply() { }
	}

	public class Material: Object {
		public Color color { get; set; } = Color.white;
		public void SetTexture(string _PropertyName, Texture _Texture) { }
		public void SetFloat(string _PropertyName, float _Value) { }
	}

	public class Font: Object {
		public Material material { get; set; } = new Material();
	}

	public class TextAsset: Object {
		public byte[] bytes { get; internal set; }
		public string text { get; internal set; }
	}

	public class AudioClip: Object {
		internal float m_Length;
	}

	/// <summary>Plays nothing; Play records the event "sound NAME vol V" (+ " loop").</summary>
	public class AudioSource: Behaviour {
		float m_End = -1;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		/// <summary>True from Play until Stop, or until the clip's length has passed when not looping.</summary>
		public bool isPlaying { get { return m_End >= 0 && (loop || Time.time < m_End); } }
		public void Play() {
			m_End = Time.time + (clip == null ? 0 : clip.m_Length);
			Host.AddEvent("sound " + (clip == null ? "null" : clip.name) + " vol " + DrawItem.Num(volume) + (loop ? " loop" : ""));
		}
		public void Stop() { m_End = -1; }
	}

	/// <summary>No Android here: a recording object (class name and arguments).</summary>
	public class AndroidJavaObject: System.IDisposable {
		internal string m_ClassName;
		internal object[] m_Args;
		public AndroidJavaObject(string _ClassName, params object[] _Args) { m_ClassName = _ClassName; m_Args = _Args; }
		public T GetStatic<T>(string _FieldName) { return Make<T>(_FieldName); }
		public T Get<T>(string _FieldName) { return Make<T>(_FieldName); }
		public T CallStatic<T>(string _MethodName, params object[] _Args) { return Make<T>(_MethodName, _Args); }
		public T Call<T>(string _MethodName, params object[] _Args) { return Make<T>(_MethodName, _Args); }
		/// <summary>"startActivity" records the event "android startActivity" with the intent's arguments.</summary>
		public void Call(string _MethodName, params object[] _Args) {
			if (_MethodName == "startActivity") {
				Host.AddEvent("android startActivity" + Describe(_Args));
			}
		}
		public void Dispose() { }

		static T Make<T>(string _Name, params object[] _Args) {
			if (typeof(T) == typeof(AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject(_Name, _Args);
			}
			return default(T);
		}
		static string Describe(object[] _Args) {
			string s = "";
			foreach (object o in _Args) {
				s += o is AndroidJavaObject ? Describe(((AndroidJavaObject)o).m_Args) : " " + o;
			}
			return s;
		}
	}

	public class AndroidJavaClass: AndroidJavaObject {
		public AndroidJavaClass(string _ClassName) : base(_ClassName) { }
	}
}
