/*
 * Base for scene scripts: it gives each one a logger for its concrete type, a screen-scaled back
 * button and a faded scene change. LoadLevel raises the leaving flag that subclasses check in
 * Update and OnGUI and fades to black, then a coroutine loads the scene once the fade completes.
 */
using System.Collections;
using UnityEngine;

public class ScBase: MonoBehaviour {
	protected Logger m_Logger;
	
	protected ScBase() {
		m_Logger = LogManager.getLogger(GetType(), Level.Error);
	}

	static protected GameObject FindAndAdaptToScreenR(string _GOName) {
		GameObject go = GameObject.Find(_GOName);
		if (go != null) {
			GUITexture guiTex = go.guiTexture;
			if (guiTex != null) {
				guiTex.pixelInset = GUIUtil.AdaptToScreenR(guiTex.pixelInset);
			}
		}
		return go;
	}

	/// <summary>
	/// Places a 48-unit button, 72 on small screens, 10 units from the top-left; the scene name is
	/// what HandleOnScBackButton loads.
	/// </summary>
	protected void CreateScBackButton(string _SceneToLoad) {
		m_TexBackButton = Resources.Load("Images/Fx/BTNBackFull") as Texture2D;
		int sizeBTN = 48;
		if (PrefMgr.m_Screen == PrefMgr.Screen.Small) {
			sizeBTN = (int)(sizeBTN * 1.5);
		}	
		m_RBackButton = GUIUtil.AdaptToScreenR(new Rect(10, 10, sizeBTN, sizeBTN));
		m_SceneToLoadBack = _SceneToLoad;
	}

	private bool _LeavingScene;
	private Color m_Color = Color.white;

	protected Texture2D m_TexBackButton;
	public Rect m_RBackButton;
	private string m_SceneToLoadBack;

	/// <summary>
	/// Shared by all scenes: the fader is made once and kept across loads with DontDestroyOnLoad,
	/// and FadeOut relies on it having been made.
	/// </summary>
	private static GameObject fader;
	private static FadeInOutTexture fadeInOutTexture;
	public void DrawBackButton() {
		if (m_TexBackButton != null) {
			Color saved = GUI.color;
			GUI.color = m_Color;
			GUI.DrawTexture(m_RBackButton, m_TexBackButton);
			GUI.color = saved;
		}
	}
	protected bool IsUserTriggersBack() {
		return MouseFinger.TestButtonDown(m_RBackButton) || Input.GetKeyDown(KeyCode.Escape);
	}
	protected bool HandleOnScBackButton() {
		if (IsUserTriggersBack()) {
			m_Color = Color.black;
			LoadLevel(m_SceneToLoadBack);
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
			return true;
		}
		return false;
	}
	public bool LeavingScene() {
		return _LeavingScene;
	}
	protected void LoadLevel(string level) {
		if (fader == null) {
			fader = new GameObject("FaderGO");
			fadeInOutTexture = fader.AddComponent("FadeInOutTexture") as FadeInOutTexture;
			fadeInOutTexture.m_Texture = Resources.Load("Images/Fx/black64") as Texture2D;
			DontDestroyOnLoad(fader);
		}
		FadeOut();
		_LeavingScene = true;
		StartCoroutine(LoadLevelAfterFading(level));
	}

	/// <summary>
	/// Checks the fade every 0.05 seconds before loading.
	/// </summary>
	IEnumerator LoadLevelAfterFading(string level) {
		while (!fadeInOutTexture.IsFadeCompleted()) {
			yield return new WaitForSeconds(0.05f);
		}
		m_Logger.Debug("Loading scene: {0}", level);
		Application.LoadLevel(level);
	}

	public void FadeOut() {
		fadeInOutTexture.FadeOut();
	}

	/// <summary>
	/// Raises the leaving flag but skips the fade, handing the load operation to the caller.
	/// </summary>
	protected AsyncOperation LoadLevelAsync(string level) {
		_LeavingScene = true;
		return Application.LoadLevelAsync(level);
	}
}
