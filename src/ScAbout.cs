/*
 * Runs the about screen. On Start it finds the background and six labelled buttons and scales
 * their insets to the screen. Update opens the rating dialog or an external page for whichever
 * button is pressed, each with a click sound. OnGUI draws the back button and each button's
 * caption, restoring the GUI skin afterwards, and back returns to the Intro scene.
 */
using UnityEngine;

public class ScAbout: ScBase {
	public GameObject m_Rate;
	public GameObject m_Privacy;
	public GameObject m_EULA;
	public GameObject m_DBA;
	public GameObject m_VALROVIA;

	public GameObject m_Version;

	/// <summary>
	/// Returns null if the object is absent; a found object's inset is converted to screen units
	/// before it is returned.
	/// </summary>
	private GameObject FindObject(string name) {
		GameObject go = GameObject.Find(name);
		if (go != null) {
			go.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(go.guiTexture.pixelInset);
		}
		return go;
	}

	private void Awake() {
	  CreateScBackButton("Intro");
	}

	private void Start() {
		FindAndAdaptToScreenR("Background");
		m_Rate = FindObject("Rate");
		m_Privacy = FindObject("Privacy");
		m_EULA = FindObject("EULA");
		m_DBA = FindObject("DBA");
		m_VALROVIA = FindObject("VALROVIA");
		m_Version = FindObject("Version");
	}

	private void Update() {
		if (LeavingScene()) {
			return;
		}
		// No other button is tested in the frame the back button fires.
		if (HandleOnScBackButton()) {
			return;
		}

		if (MouseFinger.TestButtonDown(m_Rate.guiTexture)) {
      GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
			RateApp.OpenRateDialog();
		}

		if (MouseFinger.TestButtonDown(m_Privacy.guiTexture)) {
      GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
			ScIntro.OpenUrl("http://vendor.example/privacy", "DragonBox", true);
		}

		if (MouseFinger.TestButtonDown(m_EULA.guiTexture)) {
      GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
			ScIntro.OpenUrl("http://vendor.example/eula", "DragonBox", true);
		}
		
		if (MouseFinger.TestButtonDown(m_DBA.guiTexture)) {
      GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
			ScIntro.OpenUrl("http://www.productsite.example/", "DragonBox", true);
		}

		if (MouseFinger.TestButtonDown(m_VALROVIA.guiTexture)) {
      GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
			ScIntro.OpenUrl("http://www.vendor.example/", "DragonBox", true);
		}
	}

	/// <summary>
	/// Centres the caption on the button; GetScreenRect has a bottom-left origin while GUI uses
	/// top-left, hence the Screen.height flip. A rect (100,200,80,40), text size (60,20) and height
	/// 768 give x 110 and y 538. The rotation about the label's corner is undone after drawing, so
	/// later GUI calls are unrotated.
	/// </summary>
	public void DrawButtonText(GameObject _Button, string _txt, float _AngleRotation = -3, bool _Localized = true) {
		Rect r = _Button.guiTexture.GetScreenRect();
		string txt = _txt;
		if (_Localized) {
			txt = TextMgr.GetLocalisedWord(_txt);
		}
		Vector2 siz = GUIUtil.MeasureString(txt);
		Rect rect = new Rect(r.x + r.width / 2 - siz.x / 2, Screen.height - (r.y + r.height * 1 / 2 + siz.y / 2), siz.x, siz.y);
		Vector2 pivot = new Vector2(rect.x, rect.y);
		GUIUtility.RotateAroundPivot(_AngleRotation, pivot);
		GUI.Label(rect, txt);
		GUIUtility.RotateAroundPivot(-_AngleRotation, pivot);
	}

	private void OnGUI() {
		if (LeavingScene()) {
			return;
		}
    DrawBackButton();

		var savedSkin = GUI.skin;
		GUI.skin = FontMgr.GetFontTitle(2);
		DrawButtonText(m_Rate, "About.Rate");
		DrawButtonText(m_Privacy, "About.Privacy");
		DrawButtonText(m_EULA, "About.EULA");
		DrawButtonText(m_DBA, "About.dbacom");
		DrawButtonText(m_VALROVIA, "About.wwtkcom");
		Debug.Log(PrefMgr.GetFullVersionNumber());
		DrawButtonText(m_Version, "Version: " + PrefMgr.GetFullVersionNumber(), 0, false);
		GUI.skin = savedSkin;
	}
}
