/*
 * Runs one play scene: it loads a level, steps it each frame, detects the win and plays the reward
 * sequence, records stars and unlocks, then moves to the next level or a victory scene. Awake
 * builds the level objects and button layout, and Start loads textures, music and animations.
 * Update handles the buttons and calls StateUpdate. OnGUI draws and makes most m_State
 * transitions: Play to WaitingNext to AnimNext to MenuScore, and ResetLevel back to Play. A
 * blocking tutorial pauses StateUpdate, the FixedUpdate stepping, and the animation, action and
 * button drawing in OnGUI.
 */
using UnityEngine;

public class MainScript: ScBase {
	/// <summary>
	/// Set in Awake; ScInfoMgr reads m_CurrentLevelIdx through it, so it is valid only after Awake.
	/// </summary>
	public static MainScript m_Instance;

	private GamingStatsMgr GamingStatsMgr;

	/// <summary>
	/// Index into m_LevelBk; the next level is this plus one, and the desk label shows it
	/// one-based.
	/// </summary>
	public int m_CurrentLevelIdx;

	public MthTutoMgr m_TutoMgr;
	public MthMenuWin m_MenuWin;

	public MthLevelBk m_LevelBk;
	public MthLevelInst m_LevelInst;
	public MthLevelResult m_LevelResult;

	public MouseUtil m_MouseUtil = new MouseUtil();
	
	public ActionMgr m_ActionMgr = new ActionMgr();

	/// <summary>
	/// AskLevelFile is the default and remains when no level name was given; it and SeeText do
	/// nothing in StateUpdate.
	/// </summary>
	public enum State {
		AskLevelFile, SeeText, Play, ResetLevel, WaitingNext, AnimNext, MenuScore 
	}
	public State m_State;

	public float m_TimeWon;

	private GameObject m_TheFond;

	private Texture2D m_TexBottomDragon;
	bool m_DrawBottomDragon;
	class BottomDragonCard: MthCardBase {
		public BottomDragonCard() {
		}
		/// <summary>
		/// Position is _where plus the local offset scaled by _zoom, but size uses m_ZoomGlobal:
		/// _where (100,50), local (10,20,40,60), _zoom (2,2) and m_ZoomGlobal (1,1) give
		/// (120,90,40,60) before conversion to screen space.
		/// </summary>
		public override void DrawCardOnly(Vector2 _where, Vector2 _zoom) {
			if (!m_ShowCard) {
				return;
			}
			m_WhereGlobal = new Rect(
				_where.x + m_WhereLocal.x * _zoom.x,
				_where.y + m_WhereLocal.y * _zoom.y,
				m_WhereLocal.width * m_ZoomGlobal.x,
				m_WhereLocal.height * m_ZoomGlobal.y);
			if (m_Tex == null) {
				Debug.LogError("Tex null");
			}
			Rect r = GUIUtil.AdaptToScreenR(m_WhereGlobal);
			GUI.DrawTexture(r, m_Tex);
		}
	};

	private ActionAnimX m_ActionAnimX;
	private ActionAnimWinSousLevel m_ActionAnimWinSousLevel;

	private ActionAnimExplosion m_ActionAnimExplosion;

	public Texture2D m_TexButtonReplay;
	public Texture2D m_TexButtonUndo;
	public Texture2D m_TexButtonHint;
	public Texture2D m_TexButtonReportBug;

	public Rect m_RButtonReplay;
	public Rect m_RButtonUndo;
	public Rect m_RButtonHint;

  public bool m_DoShowUndo = true;

	/// <summary>
	/// Starts true so nothing is flushed before a win; AnimNext clears it, and MenuScore flushes
	/// once the explosion finishes.
	/// </summary>
	private bool m_HasCleanedMemory = true;
	/// <summary>
	/// Order matters: the card banks start before the level loads, and the background and dragon
	/// are set only after the level instance has started.
	/// </summary>
	public void Awake() {
		m_Logger.SetLevel(Level.Error);
		m_Instance = this;
		GamingStatsMgr = GamingStatsMgr.GetInstance();

		MthCardBk.Start();
		MthCardCardBank.Start();

		m_ActionMgr.Start();

		m_LevelBk = MthChapterMgr.m_LevelBk;
		m_LevelInst = new MthLevelInst();
		m_LevelResult = new MthLevelResult(m_LevelInst);

		m_TutoMgr = new MthTutoMgr();
		m_MenuWin = new MthMenuWin();

		m_TheFond = GameObject.Find("Fond");
		m_CurrentLevelIdx = 0;

		m_ActionAnimX = new ActionAnimX();

		LoadGameLevel(ScInfoMgr.m_LevelToLoad);
		m_ActionAnimX.EndAction();
		ShowLevelBackground();
		ShowCurrentDragonOnDesk();

		CreateScBackButton(null);

		// Buttons are 48 units square, or 72 on small screens (48 × 1.5).
		int sizeBTN = 48;
		if (PrefMgr.m_Screen == PrefMgr.Screen.Small) {
			sizeBTN = (int)(sizeBTN * 1.5);
		}
		// Replay sits 10 units from the top-right corner; undo and hint each step left by 1.2
		// widths of the converted rect, so with width w they start 1.2w and 2.4w left of replay.
		m_RButtonReplay = GUIUtil.AdaptToScreenR(new Rect(GUIUtil.IpadScreen.x - sizeBTN - 10, 10, sizeBTN, sizeBTN));
		m_RButtonUndo = m_RButtonReplay;
		m_RButtonUndo.x -= m_RButtonUndo.width * 1.2f;
	  m_DoShowUndo = true;
		m_RButtonHint = m_RButtonUndo;
		m_RButtonHint.x -= m_RButtonHint.width * 1.2f;
		
		m_MouseUtil.AdaptToScreen();

		DebugMgr.Clear();
	}

  // Use this for initialization
  public void Start() {
		m_TexButtonReplay = Resources.Load("Images/Fx/BTN04") as Texture2D;
		m_TexButtonUndo = Resources.Load("Images/Fx/BTNUndo") as Texture2D;
		m_TexButtonHint = Resources.Load("Images/Fx/BTN05") as Texture2D;

		m_ActionAnimExplosion = new ActionAnimExplosion();
		for (int i = 0; i < 5; ++i) {
			m_ActionAnimExplosion.DoLoad(i);
		}

		AudioClip NewLevelgameBackgroundMusic = FindChapterMusic(
			MthChapterMgr.m_ChapterCurrentID
		);
		GOMusicMgr.PlayMusic(NewLevelgameBackgroundMusic, 1);

		// Levels without a best solution get the first win animation variant and the rest get the
		// third; StartNewLevel repeats this choice, so the two must agree.
		if (m_LevelInst.m_Pto.m_BestSolution == null) {
			m_ActionAnimWinSousLevel = new ActionAnimWinSousLevel1();
		}
		else {
			m_ActionAnimWinSousLevel = new ActionAnimWinSousLevel3();
		}
	}

  /// <summary>
  /// Maps chapter IDs 0 to 4 to looping tracks under Sons/, with 0 and 4 sharing one; any other ID,
  /// or a missing clip, throws instead of returning null.
  /// </summary>
  private AudioClip FindChapterMusic(int _ChapterCurrentID) {
    string fn;
    switch (_ChapterCurrentID) {
    case 0:
      fn = "SndLoop_Game_WhilePlaying";
      break;
    case 1:
      fn = "SndLoop_Game_WhilePlaying_v2";
      break;
    case 2:
      fn = "SndLoop_Game_WhilePlaying_v3";
      break;
    case 3:
      fn = "SndLoop_Game_WhilePlaying_v4";
      break;
    case 4:
      fn = "SndLoop_Game_WhilePlaying";
      break;
    default:
      throw new System.Exception("Unkown current chapter " + _ChapterCurrentID);
    }
    string path = "Sons/" + fn;
    var musicClip = (AudioClip)Resources.Load(path);
    if (musicClip == null) {
      throw new System.Exception("Sound resource " + path + " not found");
    }
    return musicClip;
  }

  /// <summary>
  /// Keeps only the text after the last slash, so "a/b/lvl07" becomes "lvl07", and a name with no
  /// slash is used whole because LastIndexOf gives -1. An empty or dot-prefixed name changes
  /// nothing; any other name loads the level, flushes textures, starts the instance, informs the
  /// stats and looks up the index.
  /// </summary>
  void  LoadGameLevel(string _LevelName) {
		if (_LevelName == null) {
			m_Logger.Debug("LevelName = null");
			return;
		}
		int idx = _LevelName.LastIndexOf("/");
		string fileName = _LevelName.Substring(idx + 1);
		
		if (fileName != string.Empty && fileName[0] != '.') {
			m_LevelBk.LoadLevelById(fileName);
		
			MthCardBk.FlushAllTexture();
			m_LevelInst.Start(m_LevelBk.m_LvlDebug);
			GamingStatsMgr.NotifyLevelStart(m_LevelInst);

			m_State = State.Play;
			m_CurrentLevelIdx = m_LevelBk.FindLevelIdx(fileName);
		}
	}
	void Update () {
		m_MouseUtil.Update();

		// Once a scene load has begun, no buttons, state or tutorial updates run. This prevents
		// double transitions during the fade.
		if (LeavingScene()) {
			return;
		}
		HandleGUIButtonClicks();
		if (!m_TutoMgr.IsBlocking()) {
			StateUpdate();
		}
		if (m_TutoMgr.IsBlocking() || m_MouseUtil.m_CurrentEvt.m_Type==MouseUtil.Type.DragEnd) {
			m_TutoMgr.Update();
		}
	}
	/// <summary>
	/// Only Play and WaitingNext step the level here; the win transitions happen in OnGUI, and
	/// MenuScore waits for a tap to leave the score menu.
	/// </summary>
	void StateUpdate() {
		switch (m_State) {
		case State.AskLevelFile: 
			break;
		case State.SeeText:
			break;
		case State.Play:
			m_LevelInst.Update();
			break;
		case State.WaitingNext: 
			m_LevelInst.Update();
			break;
		case State.MenuScore:
			if (m_ActionAnimExplosion != null
			    && m_ActionAnimExplosion.IsFinished()
			    && m_HasCleanedMemory == false) {

				MthCardBk.FlushAllTexture();
				Resources.UnloadUnusedAssets();

				m_HasCleanedMemory = true;
			}
			// Once the menu has finished, a release anywhere closes it and dims Fond to
			// half-transparent grey; play advances only if that release was not on the back or
			// replay button, which HandleGUIButtonClicks handles.
			if (m_MenuWin.HasFinished() 
			    && MouseFinger.TestButtonUp(new Rect(0,0,Screen.width,Screen.height))) {

				bool TestBackButton = MouseFinger.TestButtonUp(m_RBackButton);
				bool TestReplayButton = MouseFinger.TestButtonUp(m_RButtonReplay);
				m_MenuWin.Close();
				m_TheFond.guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f);

				if (!TestBackButton && !TestReplayButton) {
					// With 10 levels and index 9, the next index 10 is out of range, so chapter ID
					// 2 loads "ScVictory3"; otherwise the next level starts in this scene.
					int NextLevelIdx = m_CurrentLevelIdx + 1;
					if (NextLevelIdx >= m_LevelBk.NbLevels()) {
						string VictoryScene = "ScVictory" + (MthChapterMgr.m_ChapterCurrentID + 1);
						LoadLevel(VictoryScene);
					} else {
						StartNewLevel(NextLevelIdx);
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Only requests the restart; OnGUI's ResetLevel case restarts the instance after the win
	/// animation and tutorial have been ended here.
	/// </summary>
	public void RestartLevel() {
		m_State = State.ResetLevel;

		m_ActionAnimX.EndAction();
		m_TutoMgr.EndTuto();
		if (m_MenuWin != null) {
			m_MenuWin.Close();
		}
	}

	private void HandleGUIButtonClicks() {
		// Back reports the quit, stops the tutorial and fades to the level menu scene numbered one
		// above the current isle design; it reacts to a press or Escape, while replay reacts to a
		// release in any state.
		if (IsUserTriggersBack()) {
			GamingStatsMgr.NotifyLevelQuit();
			m_TutoMgr.EndTuto();
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
			MthCardBk.FlushAllTexture();
			LoadLevel("ScMenuLevel" + (ScMenuChap.GetCurrentIsleCurrentLevelDesign() + 1));
		}
		if (MouseFinger.TestButtonUp(m_RButtonReplay)) {
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
			RestartLevel();
		}
		
		// Undo is checked even when its button is hidden by CanUndo, but only in the states that
		// draw it.
		if (m_DoShowUndo && (m_State == State.Play || m_State == State.WaitingNext) && MouseFinger.TestButtonUp(m_RButtonUndo)) {
			// Removes the last equation line and ends the X animation, which may be running in
			// WaitingNext; the tutorial then shows undo help if more can be undone, or restarts
			// otherwise.
			GamingStatsMgr.NotifyLevelUndo();
			m_LevelInst.m_EqtLineList.UndoEqtLine();
			GOMusicMgr.PlayClip2D("Sons/click_sound", 1);

			m_ActionAnimX.EndAction();
			RlRuleMgr.m_Inst.SetNonAutoMode(null);
			if (m_LevelInst.m_EqtLineList.CanUndo()) {
				m_TutoMgr.DoUndoTuto();
			} else {
			  m_TutoMgr.RestartTuto();
			}
		}
			if (m_TutoMgr.HasHintTuto() && MouseFinger.TestButtonUp(m_RButtonHint)) {
				m_TutoMgr.DoHintTuto();
				GOMusicMgr.PlayClip2D("Sons/click_sound", 1);
			}
	}

	void FixedUpdate() {
		if (!m_TutoMgr.IsBlocking()) {
			if (m_ActionAnimX != null) {
				m_ActionAnimX.DoAction();
			}
			m_ActionMgr.FixedUpdate();
			m_LevelInst.FixedUpdate();
			m_LevelInst.FixedUpdateEnd();
		}
		m_TutoMgr.FixedUpdate();
	}
	/// <summary>
	/// The inset is centred: a 1024×768 screen gives (-512,-384,1024,768). The level's own
	/// background image is used when set, otherwise the chapter's.
	/// </summary>
	void ShowLevelBackground() {
		Rect RPixelInset = new Rect();
		RPixelInset.x = -Screen.width / 2;
		RPixelInset.y = -Screen.height / 2;
		RPixelInset.width = Screen.width;
		RPixelInset.height = Screen.height;
		m_TheFond.guiTexture.pixelInset = RPixelInset;
		string bgImgNm;
		if (m_LevelInst.m_Pto == null
		    || m_LevelInst.m_Pto.m_BackgroundImage == null
		    || m_LevelInst.m_Pto.m_BackgroundImage == string.Empty) {
			
			bgImgNm = MthChapterMgr.m_ChapterCurrent.m_Pto.m_BackgroundImage;
		}
		else {
			bgImgNm = m_LevelInst.m_Pto.m_BackgroundImage;
		}
		m_TheFond.guiTexture.texture = Resources.Load("Images/fond/" + bgImgNm) as Texture2D;
	}

	/// <summary>
	/// Reloads the half-size dragon only when none is loaded or the chapter or GetLevel number has
	/// changed, destroying the old texture first; chapter ID 1 with GetLevel 2 loads
	/// "DragonsDemi/L2_03".
	/// </summary>
	void ShowCurrentDragonOnDesk() {
		PlPlayerStatus currentPlayer = PlPlayerMgr.m_CurrentPlayer;
		int chapterNr = MthChapterMgr.m_ChapterCurrentID;
		string levelId = m_LevelBk.FindLevelId(m_CurrentLevelIdx);
		int indexNr = MthLevelBk.GetLevel(levelId) + 1;
		m_DrawBottomDragon = true;

		if (m_TexBottomDragon == null
			|| DragonLastChapter != chapterNr
			|| DragonLastIdx != indexNr) {
			if (m_TexBottomDragon != null) {
				TextureUtil.DestroyTex(ref m_TexBottomDragon);
			}
			TextureUtil.LoadFromBytes(ref m_TexBottomDragon, "DragonsDemi/L" + (chapterNr + 1) + "_0" + indexNr);
		}
		DragonLastChapter = chapterNr;
		DragonLastIdx = indexNr;
	}
	
	private static int DragonLastChapter = -1;
	private static int DragonLastIdx = -1;

	void OnGUIMenuWin() {
	}

	void OnGUI () {	
		if (LeavingScene()) {
			return;
		}
		DebugMgr.OnGUI();

		if (!m_TutoMgr.IsBlocking()) {
			if (m_ActionAnimX != null) {
				m_ActionAnimX.OnGUI();
			}
		}
		Rect RBottomDragon = GUIUtil.AdaptToScreenR(new Rect(GUIUtil.IpadScreen.x - 100, GUIUtil.IpadScreen.y - 100, 90, 90));
		if (m_DrawBottomDragon) {
			GUI.DrawTexture(RBottomDragon, m_TexBottomDragon, ScaleMode.ScaleToFit);

			var savedSkin = GUI.skin;
			GUI.skin = FontMgr.GetFontTuto(2);
			GUI.Label(RBottomDragon, (m_CurrentLevelIdx + 1).ToString());
			GUI.skin = savedSkin;
		}
		switch (m_State) {
		case State.AskLevelFile: 
			break;
		case State.SeeText:
			m_LevelBk.m_LvlDebug.OnGUISeeText();
			break;
		case State.Play:
			m_LevelInst.OnGUI();
			bool bIsWon = m_LevelInst.IsWon();
			// A win counts only once the instance is in its Waiting state; m_TimeWon is stamped
			// only when an X card is found to animate.
			if (m_LevelInst.m_State == MthLevelInst.State.Waiting && bIsWon) {
				m_State = State.WaitingNext;
				MthCardBase card = m_LevelInst.FindX();
				if (card != null) {
					m_ActionAnimX.SetCard(card);
					m_ActionAnimX.StartAction();
					m_TimeWon = Time.time;
				}
			}
			break;
		case State.WaitingNext:
			m_LevelInst.OnGUI();
			bool bIsWon2 = m_LevelInst.IsWon();
			if (bIsWon2) {
				m_ActionAnimX.SetCard(m_LevelInst.FindX());
				// Play continues on a press near the card or after two seconds. Mouse Y is flipped
				// against the card's top-left coordinates: with IpadScreen.y 768, mouse (512,300)
				// and card at (500,460), dx is 12, dy is 8, and 208 < 10000 falls inside the
				// 100-unit radius.
				float timeToId = 2;
				if (Input.GetButtonDown("Fire1") || Time.time > m_TimeWon + timeToId) {
					Vector2 mousePos = GUIUtil.AdaptScreenToIpad(Input.mousePosition);
					MthCardBase card = m_ActionAnimX.m_Card;
					float dx1 = mousePos.x - card.m_WhereLocal.x;
					float dy1 = GUIUtil.IpadScreen.y - mousePos.y - card.m_WhereLocal.y;
					if (dx1 * dx1 + dy1 * dy1 < 100*100 || Time.time > m_TimeWon + timeToId ) {
						m_LevelInst.XParticleHide();
						m_ActionAnimX.EndAction();
						m_LevelResult.ComputeResult();
						m_ActionAnimWinSousLevel.SetCard(card);
						m_ActionAnimWinSousLevel.StartAction();
						m_TutoMgr.EndTuto();
						m_State = State.AnimNext;
					}
				}
			}
			else {
				// The level is no longer won, for example after undo, so the animation stops and
				// play resumes.
				m_ActionAnimX.EndAction();
				m_State = State.Play;
			}
			break;
		case State.AnimNext:
			m_LevelInst.OnGUI();
			bool InAnim = m_ActionAnimWinSousLevel.OnGUI();
			if (!InAnim) {
				string crtLevelId = m_LevelBk.FindLevelId(m_CurrentLevelIdx);
				bool isNewKneu = false;
				int crtKneu = MthLevelBk.GetLevel(crtLevelId);
				int nextKneu = crtKneu;
				string nextLevelId = null;
				if (m_CurrentLevelIdx + 1 < m_LevelBk.NbLevels()) {
					nextLevelId = m_LevelBk.FindLevelId(m_CurrentLevelIdx + 1);
					nextKneu = MthLevelBk.GetLevel(nextLevelId);
				}
				// Compares GetLevel of this level and the next: 2 then 3 gives explosion step 3
				// with a transform, 2 then 2 gives step 3 without one, and the last level is
				// compared with itself.
				isNewKneu = crtKneu != nextKneu;
				PlPlayerStatus.LevelStatus levelStatus = PlPlayerMgr.m_CurrentPlayer.GetLevelStatus(
					MthChapterMgr.m_ChapterCurrentID, 
					crtLevelId);
				// Stars only rise: stored 2 with new 3 saves 3, and stored 3 with new 1 keeps 3;
				// an unwon level records its result.
				if (!levelStatus.IsWon()
				    || levelStatus.GetNbStar() < m_LevelResult.m_NbStar) {
					levelStatus.SetWon(m_LevelResult.m_NbStar);
				}
				m_Logger.Info("Won {0} {1}", crtLevelId, levelStatus);
				if (nextLevelId != null) {
					PlPlayerStatus.LevelStatus nextLevelStatus = PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(
					                                                    MthChapterMgr.m_ChapterCurrentID,
					                                                    nextLevelId);
				    if (nextLevelStatus.IsLocked()) {
					    nextLevelStatus.Unlock();
					    m_Logger.Info("Unlock {0} {1}", nextLevelId, nextLevelStatus);
				    }
				}
				
				if (isNewKneu) {
					m_ActionAnimExplosion.m_KneuStep = nextKneu;
				} else {
					m_ActionAnimExplosion.m_KneuStep = nextKneu + 1;
				}
				m_ActionAnimExplosion.m_DoTransform = isNewKneu;
				m_ActionAnimExplosion.StartAction();

				m_State = State.MenuScore;
				
				GamingStatsMgr.NotifyLevelEnd(m_LevelResult);

				m_MenuWin.Open();
				
				m_HasCleanedMemory = false;
				PlPlayerMgr.SaveCurrentPlayer();
			}
			break;
		case State.ResetLevel:
			// Re-enables the desk dragon that MenuScore hid and restarts the instance from the
			// same loaded level data.
			ShowCurrentDragonOnDesk();
			DebugMgr.Clear();
			GamingStatsMgr.NotifyLevelReset(m_LevelResult);
			m_LevelInst.Start(m_LevelBk.m_LvlDebug);
			m_State = State.Play;
			break;
		case State.MenuScore:
			m_DrawBottomDragon = false;
			m_MenuWin.OnGUI();
			m_ActionAnimExplosion.OnGUI();
			break;
		}
		if (!m_TutoMgr.IsBlocking()) {
			m_ActionMgr.OnGUI();
		}
		if (!m_TutoMgr.IsBlocking()) {
			DrawBackButton();
			if (m_TexButtonReplay != null) {
				GUI.DrawTexture(m_RButtonReplay, m_TexButtonReplay);
			}
			if (m_State == State.Play || m_State == State.WaitingNext) {
			  if (m_DoShowUndo && m_TexButtonUndo != null && m_LevelInst.m_EqtLineList.CanUndo()) {
				  GUI.DrawTexture(m_RButtonUndo, m_TexButtonUndo);
			  }

				if (m_TutoMgr.HasHintTuto() && m_TexButtonHint != null) {
					GUI.DrawTexture(m_RButtonHint, m_TexButtonHint);
				}
			}
		}

		m_TutoMgr.OnGUI();
	}
		
	/// <summary>
	/// m_CurrentLevelIdx is set before ShowCurrentDragonOnDesk because that method reads it to pick
	/// the dragon and the label.
	/// </summary>
	void StartNewLevel(int which) {
		DebugMgr.Clear();
		
		string levelId = m_LevelBk.FindLevelId(which);
		m_LevelBk.LoadLevelById(levelId);
		
		m_LevelInst.Start(m_LevelBk.m_LvlDebug);
		m_CurrentLevelIdx = which;
		ShowLevelBackground();
		ShowCurrentDragonOnDesk();
		GamingStatsMgr.NotifyLevelStart(m_LevelInst);
		m_State = State.Play;
		m_TutoMgr.EndTuto();
		if (m_LevelInst.m_Pto.m_BestSolution == null) {
			m_ActionAnimWinSousLevel = new ActionAnimWinSousLevel1();
		}
		else {
			m_ActionAnimWinSousLevel = new ActionAnimWinSousLevel3();
		}
	}

	/// <summary>
	/// Releases the loaded dragon texture; the static cache keys remain, but the next instance
	/// starts with no texture and reloads.
	/// </summary>
	void OnDestroy() {
		if (m_TexBottomDragon != null) {
			TextureUtil.DestroyTex(ref m_TexBottomDragon);
		}
		m_ActionAnimExplosion.EndAction();
	}
}
