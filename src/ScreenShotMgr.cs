/*
 * Runs an unattended tour of the game's scenes and saves a screenshot of each step for every
 * language. Update dispatches on m_State, and most steps wait m_WaitDelay after m_StartTime, then
 * capture a PNG named after the state into Screens under the external data folder, in a folder per
 * language. The step then increments the state and loads the scene of the same name, so enum order
 * is capture order and the names must match scenes. Ending moves PrefMgr to the next language.
 */
using UnityEngine;
using System.IO;

public class ScreenShotMgr : MonoBehaviour
{
	private enum State{ Intro, ScOption, ScProfile2, ScMenuChap, ScMenuLevel1, MathPlay, ScVictory1, ScVictory5, ScAbout, Ending, Max };
	private State 	m_State;
	private enum StateProfile{ ScProfile2, ScProfile2_Destroy, ScProfile2_Create, ScProfile2_ChooseDrawingWait, ScProfile2_ChooseDrawing, ScProfile2_ChooseName, ScProfile2_Wait, Max };
	private StateProfile 	m_StateProfile;
	private enum StateMathPlay{ Tuto000, Tuto011, Tuto020, Tuto030, Tuto050, Tuto100, Tuto120, Tuto140, Tuto200, Max };
	private StateMathPlay 	m_StateMathPlay;
	private float m_StartTime;
	public static GameObject m_GOInst=null;
	private int m_CurrentChapter;
	private float m_WaitDelay = 1.2f;
	private int m_WhichDelayTutoGoal;
	/// <summary>
	/// Delays between captures of the first tutorial; the timer restarts at each capture, so shots
	/// fall at 1, 3, 6, 9.5 and 16.5 seconds.
	/// </summary>
	private float[] m_DelayTutoGoal = new float[]{1f, 2f, 3f, 3.5f, 7f};
	private float m_WaitDelayTuto = 2f;
	private string m_DirName;
	private bool m_ChapterPrepared;
	private bool m_LevelPrepared;
	
	void Start()
	{
		m_GOInst = gameObject;
		// Keeps this object alive across the scene loads the tour triggers.
		DontDestroyOnLoad( m_GOInst );
		StartLanguage(TextMgr.Language.English);
	}
	
	private void StartLanguage( TextMgr.Language _Lang )
	{
		PrefMgr.SetCurrentLanguage( _Lang );
		Application.LoadLevel("Intro");
		m_StartTime = Time.time;
		m_State = State.Intro;
		m_DirName = CreateScreenshotDirectory( _Lang.ToString() );
		m_ChapterPrepared = false;
		m_LevelPrepared = false;
	}
	
	private string CreateScreenshotDirectory( string _LangStr )
	{
		string DirName = FileUtil.GetExternDataPath();
		DirName += "/Screens";
		if( !Directory.Exists(DirName) )
		{
			Directory.CreateDirectory(DirName);
		}

		DirName += "/" + _LangStr;
		if( !Directory.Exists(DirName) )
		{
			Directory.CreateDirectory(DirName);
		}

		return DirName;
	}
	
	void UpdateStd()
	{
		// timeout
		if( Time.time > m_StartTime + m_WaitDelay )
		{
			// Make Screenshot
			string PngName = m_DirName;
			PngName += "/"+m_State+".png";
			Application.CaptureScreenshot(PngName);

			// change current state
			m_State++;
			// Ending has no scene of its own; Update handles it without loading one.
			if( m_State != State.Ending )
			{
				Application.LoadLevel(m_State.ToString());
			}
			m_StartTime = Time.time;
		}
	}
	
	void UpdateProfile()
	{
		// timeout
		if( Time.time > m_StartTime + m_WaitDelay )
		{
			// Make Screenshot
			string PngName = m_DirName;
			PngName += "/"+m_StateProfile+".png";
			// Each capture happens before the switch below acts, so a file shows the screen as
			// left by the previous sub-state; the ChooseDrawingWait tick saves nothing.
			if( m_StateProfile != StateProfile.ScProfile2_ChooseDrawingWait )
			{
				Application.CaptureScreenshot(PngName);
			}
			m_StartTime = Time.time;

			// Change state
			switch( m_StateProfile )
			{
			case StateProfile.ScProfile2:
				PrefMgr.m_SlotSelected = 1;
				m_StateProfile ++;
				break;
			case StateProfile.ScProfile2_Destroy:
				ScMenuProfile2.m_Inst.ButtonDestroyPushed();
				m_StateProfile ++;
				break;
			case StateProfile.ScProfile2_Create:
				PrefMgr.m_SlotSelected = 3;
				ScMenuProfile2.m_Inst.UpdateButtonSelect();
				ScMenuProfile2.m_Inst.SetTexturesSelect();
				m_StateProfile ++;
				break;
			case StateProfile.ScProfile2_ChooseDrawingWait:
				PrefMgr.m_SlotSelected = 1;
				ScMenuProfile2.m_Inst.SetTexturesEdit();
				ScMenuProfile2.m_Inst.m_MenuSlot.Start(1);
				ScMenuProfile2.m_Inst.m_MenuSlot.Update();
				m_StateProfile ++;
				break;
			case StateProfile.ScProfile2_ChooseDrawing:
				m_StateProfile ++;
				break;
			case StateProfile.ScProfile2_ChooseName:
				ScMenuProfile2.m_Inst.m_MenuText.Start(ScMenuProfile2.m_Inst.m_AAvatarSlot[PrefMgr.m_SlotSelected].m_Name);
				ScMenuProfile2.m_WhichMenu = ScMenuProfile2.State.EditName;
				// Resets the sub-state for the next language, then hands over to the chapter menu.
				m_StateProfile = StateProfile.ScProfile2;
				m_State++;
				Application.LoadLevel(m_State.ToString());
				break;
			}
		}
	}

	void UpdateScMenuChap()
	{
		// timeout
		if( Time.time > m_StartTime + m_WaitDelay )
		{
			m_State++;
			ScMenuChap.m_Inst.StartChapter(0);
			m_CurrentChapter = 0;
			m_StartTime = Time.time;
		}
	}

	void UpdateTutoGoal()
	{
		if( Time.time > m_StartTime + m_DelayTutoGoal[m_WhichDelayTutoGoal] )
		{
			string PngName = m_DirName;
			PngName += "/"+m_StateMathPlay+"_"+m_WhichDelayTutoGoal+".png";
			Application.CaptureScreenshot(PngName);
			m_StartTime = Time.time;
			m_WhichDelayTutoGoal ++;
			if( m_WhichDelayTutoGoal >= m_DelayTutoGoal.GetLength(0) )
			{
				m_WhichDelayTutoGoal = 0;
				m_StateMathPlay++;
				string StateStr = m_StateMathPlay.ToString();
				// Only the level is taken here: Tuto011 loads level "11" while chapter 0 stays
				// current.
				string LevelStr = StateStr.Substring(StateStr.Length - 2, 2);
				ScInfoMgr.m_LevelToLoad = LevelStr;
				Application.LoadLevel("MathPlay");
			}
		}
	}

	void UpdateMathPlay()
	{
		if( m_StateMathPlay == StateMathPlay.Tuto000 )
		{
			UpdateTutoGoal();
			return;
		}

		if( Time.time > m_StartTime + m_WaitDelayTuto )
		{
			string PngName = m_DirName;
			PngName += "/"+m_StateMathPlay+".png";
			Application.CaptureScreenshot(PngName);
			m_StartTime = Time.time;
			m_StateMathPlay++;
			// After Tuto200 the tour leaves play and loads the ScVictory1 scene.
			if( m_StateMathPlay == StateMathPlay.Max )
			{
				m_State++;
				Application.LoadLevel( m_State.ToString() );
			}
			else
			{
				string StateStr = m_StateMathPlay.ToString();
				// The enum name encodes chapter and level in its last three characters: Tuto120
				// gives chapter 1 from the third-last digit and level "20" from the last two. A
				// chapter change restarts the chapter before the level loads.
				int ChapNum = int.Parse( StateStr.Substring(StateStr.Length - 3, 1) );
				if( ChapNum != m_CurrentChapter )
				{
					m_CurrentChapter = ChapNum;
					MthChapterMgr.StartChapter( ChapNum );
					MthLevelBk.m_Inst.StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
				}
				
				string LevelStr = StateStr.Substring(StateStr.Length - 2, 2);
				ScInfoMgr.m_LevelToLoad = LevelStr;
				Application.LoadLevel("MathPlay");
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		switch( m_State )
		{
		case State.Intro: UpdateStd(); break;
		case State.ScOption: UpdateStd(); break;
		case State.ScProfile2: UpdateProfile();break;
			
		case State.ScMenuChap:
			if( Time.time > m_StartTime + m_WaitDelay )
			{
				// The chapter menu takes two timeouts: the first loads the selected slot's player
				// and captures, the second starts chapter 0 and advances to ScMenuLevel1.
				if( !m_ChapterPrepared )
				{
					m_ChapterPrepared = true;
					PlPlayerMgr.LoadPlayer(ScMenuProfile2.m_Inst.m_AAvatarSlot[PrefMgr.m_SlotSelected]);
					PlPlayerMgr.SetCurrentLevelDesign();
					m_StartTime = Time.time;
					string PngName = m_DirName;
					PngName += "/"+m_State+".png";
					Application.CaptureScreenshot(PngName);
				}
				else
				{
					UpdateScMenuChap();
				}
			}
			break;
			
		case State.ScMenuLevel1:
			// Set every frame while this state lasts, so the MathPlay scene that UpdateStd loads
			// starts at level "00" with the tutorial-goal timing.
			ScInfoMgr.m_LevelToLoad = "00";
			m_StateMathPlay = StateMathPlay.Tuto000;
			m_WhichDelayTutoGoal = 0;
			UpdateStd();
			break;
			
		case State.MathPlay:
			UpdateMathPlay();
			break;
			
		case State.ScVictory1: UpdateStd(); break;
		case State.ScVictory5: UpdateStd(); break;
		case State.ScAbout: UpdateStd(); break;
		
		case State.Ending:
			if( Time.time > m_StartTime + m_WaitDelay )
			{
				PrefMgr.NextLanguage();
				// lauch next language screenshots
				if( PrefMgr.GetCurrentLanguage() == TextMgr.Language.English )
				{
					m_State = State.Max;
				}
				else
				{
					StartLanguage(PrefMgr.GetCurrentLanguage());
				}
			}
			break;
		case State.Max: break;
		}
	}
}
