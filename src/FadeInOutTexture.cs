using UnityEngine;

/// <summary>
/// Full-screen fade shared by all scenes (ScBase puts it on the persistent "FaderGO"). FadeOut
/// darkens the screen with m_Texture; once a new scene has loaded it fades back in and then draws
/// nothing.
/// </summary>
public class FadeInOutTexture: MonoBehaviour {
	public Texture2D m_Texture;

	private const float FadeDuration = 0.3f;
	private float m_Alpha;
	/// <summary>
	/// +1 while fading out (to opaque), -1 while fading in, 0 when still.
	/// </summary>
	private int m_Dir;

	public void FadeOut() {
		m_Dir = 1;
	}

	public bool IsFadeCompleted() {
		return m_Alpha >= 1f;
	}

	void OnLevelWasLoaded(int _Level) {
		// A fade-out asked for in the new scene's Awake goes on; a finished one turns to a fade-in.
		if (m_Dir == 0) {
			m_Dir = -1;
		}
	}

	void Update() {
		m_Alpha += m_Dir * Time.deltaTime / FadeDuration;
		if (m_Alpha >= 1f) {
			m_Alpha = 1f;
			m_Dir = 0;
		} else if (m_Alpha <= 0f) {
			m_Alpha = 0f;
			m_Dir = 0;
		}
	}

	void OnGUI() {
		if (m_Alpha <= 0f) {
			return;
		}
		Color saved = GUI.color;
		GUI.color = new Color(saved.r, saved.g, saved.b, m_Alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_Texture);
		GUI.color = saved;
	}
}
