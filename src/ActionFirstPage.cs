using UnityEngine;

/// <summary>
/// The title page that ScIntro runs: finds the Intro scene's buttons (ScIntro handles their
/// clicks) and draws their captions, which fade in when the page opens.
/// </summary>
public class ActionFirstPage: ActionBase {
	public enum TextAlignment {
		Centered,
		Below
	}

	public GameObject m_ButWeb;
	public GameObject m_ButPlay;
	public GameObject m_ButQuit;
	public GameObject m_ButProfile;
	/// <summary>Stays null: there is no hall of fame scene.</summary>
	public GameObject m_ButHallOfFame;
	public GameObject m_ButOption;

	float m_Alpha;
	bool m_Ended;

	public ActionFirstPage() {
		m_ButWeb = GameObject.Find("ButWeb");
		m_ButPlay = GameObject.Find("ButPlay");
		m_ButQuit = GameObject.Find("ButQuit");
		m_ButProfile = GameObject.Find("ButProfile");
		m_ButOption = GameObject.Find("ButOption");
		// An iPhone app does not quit itself, so Quit is hidden there.
		if (m_ButQuit != null && Application.platform == RuntimePlatform.IPhonePlayer) {
			m_ButQuit.guiTexture.enabled = false;
		}
	}

	/// <summary>Fades the captions in over half a second.</summary>
	public void Update() {
		m_Alpha = Mathf.Min(1, m_Alpha + Time.deltaTime * 2);
	}

	public override bool OnGUI() {
		if (m_Ended) {
			return false;
		}
		GUISkin savedSkin = GUI.skin;
		Color savedColor = GUI.color;
		GUI.skin = FontMgr.GetFontTitle(2);
		GUI.color = new Color(savedColor.r, savedColor.g, savedColor.b, savedColor.a * m_Alpha);
		DrawButtonText(m_ButPlay, "FirstPage.Play");
		DrawButtonText(m_ButWeb, "FirstPage.Web");
		if (m_ButProfile != null) {
			DrawButtonText(m_ButProfile, "FirstPage.Profile");
		}
		if (m_ButOption != null) {
			DrawButtonText(m_ButOption, "FirstPage.Option");
		}
		if (m_ButQuit != null && m_ButQuit.guiTexture.enabled) {
			DrawButtonText(m_ButQuit, "FirstPage.Quit");
		}
		GUI.color = savedColor;
		GUI.skin = savedSkin;
		return true;
	}

	/// <summary>The captions are no longer drawn once the page is left.</summary>
	public override void EndAction() {
		m_Ended = true;
	}

	/// <summary>
	/// Draws the localised text of _Txt in the current GUI skin, centred on the button, or centred
	/// under it for Below (the caption that GUIUtil.ExpandRectAtBottom makes tappable).
	/// </summary>
	public static void DrawButtonText(GameObject _Button, string _Txt, TextAlignment _Align = TextAlignment.Centered) {
		// GetScreenRect has a bottom-left origin; GUI space has a top-left one.
		Rect r = _Button.guiTexture.GetScreenRect();
		string txt = TextMgr.GetLocalisedWord(_Txt);
		Vector2 size = GUIUtil.MeasureString(txt);
		float top = Screen.height - (r.y + r.height / 2 + size.y / 2);
		if (_Align == TextAlignment.Below) {
			top = Screen.height - r.y;
		}
		GUI.Label(new Rect(r.x + r.width / 2 - size.x / 2, top, size.x, size.y), txt);
	}
}
