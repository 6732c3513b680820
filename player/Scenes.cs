// The scene table: it plays the part of Unity's scene files (there is no Unity here).
using UnityEngine;

/// <summary>
/// One builder a scene: its FontMgr first, its script with the Inspector values, then the objects
/// its scripts find by name (after the script, so that on unload its OnDestroy still finds them).
/// Rects are in the 1024 x 768 layout with a top-left origin; the helpers turn them into Unity's
/// viewport position (bottom-left origin) plus pixelInset, with localScale zero. Pictures are blank
/// placeholders under Resources/Images/Scene/; null where the script sets the texture itself.
/// </summary>
public static class Scenes {
	const float W = 1024, H = 768;

	public static void Register() {
		Host.RegisterScene("Intro", Intro);
		Host.RegisterScene("ScGameExpired", GameExpired);
		Host.RegisterScene("ScProfile2", Profile2);
		Host.RegisterScene("ScMenuProfile2", Profile2);
		Host.RegisterScene("ScProfileSelect", () => Profile(ScMenuProfile.MenuProfile.Select));
		Host.RegisterScene("ScProfileEdit", () => Profile(ScMenuProfile.MenuProfile.Edit));
		Host.RegisterScene("ScMenuChap", MenuChap);
		Host.RegisterScene("ScMenuLevel1", () => MenuLevel(0));
		Host.RegisterScene("ScMenuLevel2", () => MenuLevel(1));
		Host.RegisterScene("ScMenuLevel3", () => MenuLevel(2));
		Host.RegisterScene("ScMenuLevel4", () => MenuLevel(3));
		Host.RegisterScene("ScMenuLevel5", () => MenuLevel(4));
		Host.RegisterScene("MathPlay", MathPlay);
		Host.RegisterScene("ScVictory1", () => Victory(1));
		Host.RegisterScene("ScVictory2", () => Victory(2));
		Host.RegisterScene("ScVictory3", () => Victory(3));
		Host.RegisterScene("ScVictory4", () => Victory(4));
		Host.RegisterScene("ScVictory5", VictoryAll);
		Host.RegisterScene("ScOption", Option);
		Host.RegisterScene("ScAbout", About);
		Host.RegisterScene("ScreenShots", ScreenShots);
	}

	static void Intro() {
		Fonts();
		Script<ScIntro>();
		Script<ScIntroLuciole>();
		Back("PlaneCacheY", "PlaneCacheY");
		Tex("ButPlay", "ButPlay", 412, 380, 200, 100);
		Tex("ButWeb", "ButWeb", 72, 620, 160, 80);
		Tex("ButOption", "ButOption", 312, 620, 160, 80);
		Tex("ButProfile", "ButProfile", 552, 620, 160, 80);
		Tex("ButQuit", "ButQuit", 792, 620, 160, 80);
	}

	static void GameExpired() {
		Fonts();
		Script<ScGameExpired>();
		Text("StopDate", "", 400, 370);
	}

	static void Profile2() {
		Fonts();
		Script<ScMenuProfile2>();
		Back("Fond", "Fond");
		TexAt("Av_Halo", "Av_Halo", 142, 390, 132, 240, 160, 160);
		Tex("Av_L1_1", null, 142, 250, 140, 140);
		Tex("Av_L1_2", null, 342, 250, 140, 140);
		Tex("Av_L1_3", null, 542, 250, 140, 140);
		Tex("Av_L1_4", null, 742, 250, 140, 140);
		Tex("AvModif", "AvModif", 380, 520, 64, 64);
		Tex("AvSuppr", "AvSuppr", 580, 520, 64, 64);
		// The script sets the x of both insets: Play at -90, or -160 with Practice at its right.
		TexAt("BtnPlay", "BtnPlay", 800, 720, 710, 650, 180, 70);
		TexAt("BtnPractice", "BtnPractice", 800, 720, 830, 650, 180, 70);
	}

	static void Profile(ScMenuProfile.MenuProfile _Which) {
		Fonts();
		Script<ScMenuProfile>().m_WhichMenu = _Which;
		Back("Fond", "Fond");
		// The script moves the halo onto the selected avatar's position.
		TexAt("Av_Halo", "Av_Halo", 142, 280, 132, 130, 160, 160);
		Tex("Av_L1_1", null, 142, 140, 140, 140);
		Tex("Av_L1_2", null, 342, 140, 140, 140);
		Tex("Av_L1_3", null, 542, 140, 140, 140);
		Tex("Av_L1_4", null, 742, 140, 140, 140);
		Tex("Av_L2_1", null, 142, 330, 140, 140);
		Tex("Av_L2_2", null, 342, 330, 140, 140);
		Tex("Av_L2_3", null, 542, 330, 140, 140);
		Tex("Av_L2_4", null, 742, 330, 140, 140);
		Tex("BtnLeft", "BtnLeft", 40, 270, 64, 64);
		Tex("BtnRight", "BtnRight", 920, 270, 64, 64);
		Tex("BackButton", "BackButton", 40, 660, 180, 70);
		Tex("BtnPlay", "BtnPlay", 804, 660, 180, 70);
		if (_Which == ScMenuProfile.MenuProfile.Select) Tex("BtnEdit", "BtnEdit", 422, 660, 180, 70);
	}

	static void MenuChap() {
		Fonts();
		Script<ScMenuChap>().m_Skin = Skin(24);
		// Placed by pixelInset alone (position 0): the script scrolls them.
		TexAt("Fondall", "Fondall", 0, H, -50, 0, 2048, 768);
		TexAt("ile1", "ile1", 0, H, 384, 256, 256, 256);
		TexAt("ile2", "ile2", 0, H, 896, 256, 256, 256);
		TexAt("ile3", "ile3", 0, H, 1408, 256, 256, 256);
		TexAt("ile4", "ile4", 0, H, 1920, 256, 256, 256);
		TexAt("ile5", "ile5", 0, H, 2432, 256, 256, 256);
	}

	static void MenuLevel(int _Chapter) {
		Fonts();
		ScMenuLevel2 sc = Script<ScMenuLevel2>();
		sc.m_NumChapter = _Chapter;
		sc.m_GUISkin = Skin(24);
		Back("Fond", null);
	}

	static void MathPlay() {
		Fonts();
		Script<MainScript>();
		Back("Fond", null);
		// The end-of-level screen (MthMenuWin) shows these later.
		Tex("Appreciation", "Appreciation", 580, 150, 300, 200).enabled = false;
		Tex("Etoile1", "Etoile", 560, 400, 100, 100).enabled = false;
		Tex("Etoile2", "Etoile", 680, 400, 100, 100).enabled = false;
		Tex("Etoile3", "Etoile", 800, 400, 100, 100).enabled = false;
		Tex("ButPlay", "ButPlay", 780, 560, 200, 100).enabled = false;
		GameObject particle = new GameObject("ParticleCaisseSeule");
		particle.AddComponent<ParticleEmitter>();
		particle.AddComponent<ParticleAnimator>();
	}

	static void Victory(int _Chapter) {
		Fonts();
		ScWin1 sc = Script<ScWin1>();
		sc.m_NumChapter = _Chapter;
		sc.m_TextColor = new Color(1f, 0.75f, 0f);
		Back("Background", "Background");
		// The script sizes the dragon around its position.
		TexAt("Dragon", null, 512, 384, 511, 383, 2, 2);
		Tex("ButRate", "ButRate", 30, 300, 160, 64);
		Tex("ButFacebook", "ButFacebook", 30, 420, 160, 64);
	}

	static void VictoryAll() {
		Fonts();
		Script<ScWinAll>().m_TextColor = new Color(1f, 0.75f, 0f);
		Back("Background", "Background");
		// The script turns the dragons on a circle around their position.
		TexAt("Dragon1", null, 512, 384, 448, 320, 128, 128);
		TexAt("Dragon2", null, 512, 384, 448, 320, 128, 128);
		TexAt("Dragon3", null, 512, 384, 448, 320, 128, 128);
		TexAt("Dragon4", null, 512, 384, 448, 320, 128, 128);
		TexAt("Dragon5", null, 512, 384, 448, 320, 128, 128);
		Tex("ButRate", "ButRate", 30, 300, 160, 64);
		Tex("ButFacebook", "ButFacebook", 30, 420, 160, 64);
	}

	static void Option() {
		Fonts();
		Script<ScOption>();
		Back("Background", "Background");
		// ScOption writes the texts, except the plus and minus signs; the flags are drawn at right.
		Text("LanguageTxt", "", 60, 100);
		Text("LanguageVal", "", 60, 150);
		Text("MusicTxt", "", 100, 360);
		Text("MusicMinus", "-", 400, 360);
		Text("MusicVal", "", 460, 360);
		Text("MusicPlus", "+", 520, 360);
		Text("SoundTxt", "", 100, 430);
		Text("SoundMinus", "-", 400, 430);
		Text("SoundVal", "", 460, 430);
		Text("SoundPlus", "+", 520, 430);
		Text("ScreenTxt", "", 100, 500);
		Text("ScreenVal", "", 400, 500);
		Text("LevelDesignTxt", "", 100, 570);
		Text("LevelDesignVal", "", 400, 570);
		Text("OptionTutoTxt", "", 100, 640);
		Text("OptionTutoVal", "", 400, 640);
	}

	static void About() {
		Fonts();
		Script<ScAbout>();
		Back("Background", "Background");
		Tex("Rate", "Rate", 362, 100, 300, 70);
		Tex("Privacy", "Privacy", 362, 200, 300, 70);
		Tex("EULA", "EULA", 362, 300, 300, 70);
		Tex("DBA", "DBA", 362, 400, 300, 70);
		Tex("VALROVIA", "VALROVIA", 362, 500, 300, 70);
		Tex("Version", "Version", 362, 640, 300, 50);
	}

	/// <summary>
	/// Start scene of the screenshot walk: ScreenShotMgr keeps itself and loads Intro.
	/// </summary>
	static void ScreenShots() {
		Fonts();
		Script<ScreenShotMgr>();
	}

	/// <summary>
	/// The FontMgr every scene has, with its three skin arrays of four sizes.
	/// </summary>
	static void Fonts() {
		FontMgr fonts = Script<FontMgr>();
		fonts.m_SkinTuto = Skins();
		fonts.m_SkinTitle = Skins();
		fonts.m_SkinKorean = Skins();
	}

	static GUISkin[] Skins() {
		return new GUISkin[] { Skin(14), Skin(18), Skin(24), Skin(32) };
	}

	static GUISkin Skin(int _FontSize) {
		GUISkin skin = new GUISkin();
		skin.label.fontSize = _FontSize;
		return skin;
	}

	static T Script<T>() where T: Component {
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	/// <summary>
	/// A GUITexture over the layout rect, positioned at the rect's bottom-left corner.
	/// </summary>
	static GUITexture Tex(string _Name, string _Picture, float _X, float _Y, float _W, float _H) {
		return TexAt(_Name, _Picture, _X, _Y + _H, _X, _Y, _W, _H);
	}

	/// <summary>
	/// A full-screen GUITexture positioned at the screen centre.
	/// </summary>
	static GUITexture Back(string _Name, string _Picture) {
		return TexAt(_Name, _Picture, W / 2, H / 2, 0, 0, W, H);
	}

	/// <summary>
	/// A GUITexture over the layout rect (_X, _Y, _W, _H), positioned at the layout point (_AX, _AY);
	/// its pixelInset is the rect relative to that point.
	/// </summary>
	static GUITexture TexAt(string _Name, string _Picture, float _AX, float _AY, float _X, float _Y, float _W, float _H) {
		GUITexture tex = At(_Name, _AX, _AY).AddComponent<GUITexture>();
		if (_Picture != null) {
			tex.texture = Resources.Load("Images/Scene/" + _Picture) as Texture2D;
		}
		tex.pixelInset = new Rect(_X - _AX, _AY - _Y - _H, _W, _H);
		return tex;
	}

	/// <summary>
	/// A GUIText whose top-left corner is at the layout point (_X, _Y).
	/// </summary>
	static GUIText Text(string _Name, string _Text, float _X, float _Y) {
		GUIText txt = At(_Name, _X, _Y).AddComponent<GUIText>();
		txt.text = _Text;
		return txt;
	}

	static GameObject At(string _Name, float _X, float _Y) {
		GameObject go = new GameObject(_Name);
		go.transform.localPosition = new Vector3(_X / W, 1 - _Y / H, 0);
		go.transform.localScale = Vector3.zero;
		return go;
	}
}
