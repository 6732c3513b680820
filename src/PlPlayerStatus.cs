/*
 * Tracks a player's progress through chapters and levels, kept separately for each level design,
 * and stores it as one JSON string in PlayerPrefs. Every query and change acts on the design
 * chosen by SetCurrentLevelDesign, whose entry is created and reset to the closed default on first
 * use. A new instance closes every design listed by GameDataMgr and then restores a null current
 * design, so SetCurrentLevelDesign must be called before any per-design call. Save and Load turn
 * the design dictionary into nested dictionaries and lists that MiniJSON can serialize, and back
 * again.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using PreviewLabs;
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class PlPlayerStatus
{
	/// <summary>
	/// Keyed by level design name; CurrentLevelDesignStatus adds entries on first use, and Load
	/// adds one per saved design.
	/// </summary>
	private Dictionary<string, LevelDesignStatus> m_LevelDesignStatuses = new Dictionary<string, LevelDesignStatus>();
	public bool m_UnlockedPractice;
	/// <summary>
	/// Null until set; CurrentLevelDesignStatus throws while it is null.
	/// </summary>
	private string m_CurrentLevelDesign;

	public PlPlayerStatus()
	{
		CloseAllLevelDesigns();
	}

	public void SetCurrentLevelDesign(string _LevelDesign)
	{
		m_CurrentLevelDesign = _LevelDesign;
	}

	private List<ChapterStatus> ChapterStatusesForCurrentLevelDesign()
	{
		return CurrentLevelDesignStatus().m_LChapterStatuses;
	}

	/// <summary>
	/// Returns the current design's entry, creating it on first access. The new entry is stored
	/// before CloseAllCurrent runs because CloseAllCurrent calls back into this method; that inner
	/// call finds the entry and resets it to chapter 0 open and chapters 1 to 4 locked.
	/// </summary>
	private LevelDesignStatus CurrentLevelDesignStatus()
	{
		if(m_CurrentLevelDesign == null)
			throw new Exception("No Current Level Design selected");

		LevelDesignStatus levelDesignStatus;
		if(m_LevelDesignStatuses.ContainsKey(m_CurrentLevelDesign))
		{
			levelDesignStatus = m_LevelDesignStatuses[m_CurrentLevelDesign];
		}
		else
		{
			levelDesignStatus = new LevelDesignStatus();
			m_LevelDesignStatuses[m_CurrentLevelDesign] = levelDesignStatus;

			CloseAllCurrent();
		}
		return levelDesignStatus;
	}

	/// <summary>
	/// Resets every design, then marks levels "00", "01", "10" and "11" of chapter 0 in the current
	/// design as won with two stars each. Level "00" is fetched without creation, so it relies on
	/// the reset having created it through OpenChapter(0).
	/// </summary>
	public void FakeExample()
	{
		CloseAllLevelDesigns();

		// status spécial test
		GetLevelStatus(0, "00")
				.SetWon(2);
		GetOrCreateLevelStatus(0, "01")
				.SetWon(2);
		GetOrCreateLevelStatus(0, "10")
				.SetWon(2);
		GetOrCreateLevelStatus(0, "11")
				.SetWon(2);
	}

	/// <summary>
	/// Makes each key from GameDataMgr the current design in turn and resets it, then restores the
	/// previous selection, which may be null.
	/// </summary>
	public void CloseAllLevelDesigns()
	{
		string oldLevelDesign = m_CurrentLevelDesign;
		List<string> levelDesignKeys = GameDataMgr.Instance.GetLevelDesignLoadersKeys();
		foreach (string key in levelDesignKeys) {
			SetCurrentLevelDesign(key);
			CloseAllCurrent();
		}
		SetCurrentLevelDesign(oldLevelDesign);
	}

	/// <summary>
	/// Clears the current design, opens chapter 0 with its level "00", and creates chapters 1 to 4
	/// in the Locked state. No chapter above 4 is created here.
	/// </summary>
	private void CloseAllCurrent()
	{
		CurrentLevelDesignStatus().Clear();
		OpenChapter(0);
		for(int chapterIndex = 1; chapterIndex < 5; chapterIndex++)
		{
			GetOrCreateChapterStatus(chapterIndex).Lock();
		}
		CurrentLevelDesignStatus().m_FullyOpen = false;
	}

	/// <summary>
	/// Walks the levels in SortedList key order, stops at the first locked one, and returns the
	/// level just before it. The result is null when the chapter does not exist, has no levels, or
	/// its first level is locked; the chapter is never created here. For "00" won, "01" opened and
	/// "10" locked, the result is "01".
	/// </summary>
	public LevelStatus FindLastUnlockedLevelForChapter(int _ChapterID)
	{
		LevelStatus lastLevel = null;
		ChapterStatus chapter = FindChapter(_ChapterID, false);
		if(chapter != null)
		{
			foreach (LevelStatus levelStatus in chapter.m_LLevelStatus.Values)
			{
				if (levelStatus.IsLocked())
				{
					break;
				}

				lastLevel = levelStatus;
			}
		}
		return lastLevel;
	}

	public void OpenAllLevelDesigns()
	{
		string oldLevelDesign = m_CurrentLevelDesign;
		List<string> levelDesignKeys = GameDataMgr.Instance.GetLevelDesignLoadersKeys();
		foreach (string key in levelDesignKeys) {
			SetCurrentLevelDesign(key);
			// Opens chapters 0 to 4 of this design and marks it fully open.
			OpenAllUpToChapter(5);
		}
		SetCurrentLevelDesign(oldLevelDesign);
	}

	public void OpenAllChapter0()
	{
		OpenAllUpToChapter(1);
	}

	/// <summary>
	/// Clears the current design and opens chapters 0 to _MaxChapter - 1. m_FullyOpen is set last,
	/// so from then on UnlockIfFullyOpen turns any other locked chapter or level into Opened as the
	/// getters fetch or create it.
	/// </summary>
	public void OpenAllUpToChapter(int _MaxChapter)
	{
		CurrentLevelDesignStatus().Clear();
		for (int chapterIndex = 0; chapterIndex < _MaxChapter; chapterIndex++)
		{
			OpenChapter(chapterIndex);
		}
		CurrentLevelDesignStatus().m_FullyOpen = true;
	}

	/// <summary>
	/// Creates the chapter if it is missing and unlocks it unless it is already Opened or Won.
	/// Level "00" is then set to Opened with zero stars whatever its earlier state, because Unlock
	/// overwrites both the lock state and the star count.
	/// </summary>
	public void OpenChapter(int _NumChapter)
	{
		ChapterStatus  chapter = GetOrCreateChapterStatus(_NumChapter);
		if (chapter.IsLocked ())
		{
			chapter.Unlock();
		}
		LevelStatus levelStatus = GetOrCreateLevelStatus(_NumChapter, "00");
		levelStatus.Unlock();
	}

	/// <summary>
	/// Searches the current design's chapter list linearly by m_Index. With _DoCreate, a missing
	/// chapter is appended in the Locked state, so the list is in creation order, not index order.
	/// </summary>
	private ChapterStatus FindChapter(int _ChapterID, bool _DoCreate)
	{
		// find it!
		foreach (ChapterStatus chapter in ChapterStatusesForCurrentLevelDesign())
		{
			if (chapter.m_Index == _ChapterID)
			{
				return chapter;
			}
		}
		if (_DoCreate)
		{
			ChapterStatus chap = new ChapterStatus(_ChapterID);
			ChapterStatusesForCurrentLevelDesign().Add(chap);
			return chap;
		}
		return null;
	}

	/// <summary>
	/// Looks the level up by its key in the chapter's SortedList. With _DoCreate, a missing level
	/// is added as Locked with zero stars. Throws on a null chapter.
	/// </summary>
	private LevelStatus FindLevel( ChapterStatus _Chap, string _LevelID, bool _DoCreate)
	{
		if(_Chap == null)
		{
			throw new Exception("null _Chap");
		}
		if( _Chap.m_LLevelStatus.ContainsKey(_LevelID))
		{
			return _Chap.m_LLevelStatus[_LevelID];
		}
		else if (_DoCreate)
		{
			LevelStatus level = new  LevelStatus( _LevelID);
			_Chap.m_LLevelStatus.Add(_LevelID, level);
			if(!_Chap.m_LLevelStatus.ContainsKey(_LevelID))
			{
				throw new Exception("BUG");
			}
			return level;
		}
		return null;
	}

	public bool IsLevelDesignFullyOpen()
	{
		return CurrentLevelDesignStatus().m_FullyOpen;
	}

	/// <summary>
	/// Only Locked moves to Opened; Won and Opened are kept as they are. A null status is ignored,
	/// so callers can pass lookup results straight in.
	/// </summary>
	private void UnlockIfFullyOpen(Status status)
	{
		if(status != null && IsLevelDesignFullyOpen() && status.IsLocked())
		{
			status.Unlock();
		}
	}

	public ChapterStatus GetOrCreateChapterStatus(int _ChapterID)
	{
		ChapterStatus chap = FindChapter(_ChapterID, true);

		UnlockIfFullyOpen(chap);

		return chap;
	}

	/// <summary>
	/// Never creates anything; returns null when the chapter or the level is missing.
	/// </summary>
	public LevelStatus GetLevelStatus(int _ChapterID, string _LevelID)
	{
		LevelStatus lvl = GetLevelStatus(_ChapterID, _LevelID, false);

		UnlockIfFullyOpen(lvl);

		return lvl;
	}

	public LevelStatus GetOrCreateLevelStatus(int _ChapterID, string _LevelID)
	{
		LevelStatus lvl = GetLevelStatus(_ChapterID, _LevelID, true);

		UnlockIfFullyOpen(lvl);

		return lvl;
	}

	/// <summary>
	/// Shared lookup behind the public level getters; without _DoCreate neither the chapter nor the
	/// level is created.
	/// </summary>
	LevelStatus GetLevelStatus(int _ChapterID, string _LevelID, bool _DoCreate)
	{
		ChapterStatus foundchap = FindChapter(_ChapterID, _DoCreate);
		if (foundchap != null)
		{
			return FindLevel(foundchap, _LevelID, _DoCreate);
		}
		return null;
	}

	/// <summary>
	/// Creates the chapter and level if needed and copies the lock state and stars from _NewStatus,
	/// without the fully-open unlock that the getters apply.
	/// </summary>
	public void SetLevelStatus(int _ChapterID, string _LevelID, LevelStatus _NewStatus)
	{
		ChapterStatus foundchap = FindChapter(_ChapterID, true);

		LevelStatus foundlvl = FindLevel(foundchap, _LevelID, true);
		foundlvl.CopyStatus(_NewStatus);
	}

	/// <summary>
	/// A chapter opens only once the previous chapter has m_LastLevelWon set; chapter 0 and
	/// chapters that are already open or won are left alone.
	/// </summary>
	public void VerifyChapterUnlock(int _NumChapter)
	{
		// Fetching the chapter creates it when it is missing; in a fully open design it is also
		// unlocked, so the early return below is taken.
		ChapterStatus chapter = GetOrCreateChapterStatus(_NumChapter);
		if (_NumChapter == 0 || !chapter.IsLocked())
		{
			return;
		}

		ChapterStatus previousChapter = GetOrCreateChapterStatus(_NumChapter - 1);
		if(!previousChapter.m_LastLevelWon)
		{
			return;
		}

		previousChapter.CountNbStars ();
		OpenChapter(_NumChapter);
	}

	/// <summary>
	/// Sums the stars of won levels across all chapters of the current design, as counted by
	/// CountNbStars.
	/// </summary>
	public int CountResult()
	{
		int NbStars= 0;
		foreach(ChapterStatus chapter in ChapterStatusesForCurrentLevelDesign())
		{
			NbStars+= chapter.CountNbStars();
		}
		return NbStars;
	}

	/// <summary>
	/// Holds the lock state and star count shared by chapters and levels. New instances start
	/// Locked with zero stars, and both Lock and Unlock reset the stars to zero.
	/// </summary>
	public class Status
	{
		private int m_NbStar;
		private LockState m_LockState = LockState.Locked;
		public Status()
		{
		}
		internal LockState GetLockState()
		{
			return m_LockState;
		}

		internal int GetNbStar()
		{
			return m_NbStar;
		}

		internal void Unlock()
		{
			SetStatus(LockState.Opened, 0);
		}

		internal bool IsWon()
		{
			return m_LockState == LockState.Won;
		}

		internal bool IsOpen()
		{
			return m_LockState == LockState.Opened;
		}

		internal bool IsLocked()
		{
			return m_LockState == LockState.Locked;
		}

		internal void Lock()
		{
			SetStatus(LockState.Locked, 0);
		}


		internal void CopyStatus(Status _NewStatus)
		{
			SetStatus(_NewStatus.m_LockState, _NewStatus.GetNbStar());
		}

		internal void SetStatus(LockState _LockState, int _NbStar)
		{
			m_LockState= _LockState;
			m_NbStar= _NbStar;
		}

		internal void SetWon(int _NbStar)
		{
			SetStatus(LockState.Won, _NbStar);
		}

		public override string ToString()
		{
			return "Status: " + m_LockState + " stars:" + m_NbStar;
		}
	}

	public class LevelStatus : Status
	{
		public readonly string m_NumLevel;
		internal LevelStatus(string _NumLevel)
		{
			m_NumLevel = _NumLevel;
		}

		public override string ToString()
		{
			return "LevelStatus: " +  m_NumLevel + " " + base.ToString();
		}
	}

	public class ChapterStatus : Status
	{
		internal readonly int m_Index = -1;

		/// <summary>
		/// SortedList orders level keys by string comparison, so "00", "01", "10" and "11" come in
		/// that order. FindLastUnlockedLevelForChapter and Save both follow this order.
		/// </summary>
		public SortedList<string, LevelStatus> m_LLevelStatus = new SortedList<string, LevelStatus>();
		public bool m_LastLevelWon = false;

		public ChapterStatus( int _Index )
		{
			m_Index = _Index;
		}

		/// <summary>
		/// CountNbStars works out chapter totals from the levels, so when a chapter is loaded its
		/// own star count is stored as -1.
		/// </summary>
		private static int NB_STARS_ALWAYS_RECOMPUTED = -1;
		internal void SetStatus(LockState _LockState)
		{
			SetStatus(_LockState, NB_STARS_ALWAYS_RECOMPUTED);
		}

		/// <summary>
		/// Adds up the stars of won levels only. A level that is not won but still has stars is
		/// logged as an error and skipped. For levels Won 2, Won 3 and Opened 0, the result is 5.
		/// </summary>
		public int CountNbStars()
		{
			int nb = 0;
			foreach (LevelStatus levelStatus in m_LLevelStatus.Values)
			{
				if(levelStatus.IsWon())
				{
					nb += levelStatus.GetNbStar();
				}
				else
				{
					if (levelStatus.GetNbStar() > 0)
					{
						Debug.LogError("st invalid state: " + levelStatus);
						
					}
				}
				
			}
			return nb;
		}
		public override string ToString()
		{
			// Calls CountNbStars, so printing a chapter can also log the invalid-state errors.
			return "ChapterStatus : " + m_LastLevelWon + " " + base.ToString() + " - " + CountNbStars();
		}
	}

	/// <summary>
	/// Save and Load store these values as integers (Won 0, Locked 1, Opened 2), so reordering the
	/// members changes how saved data is read back.
	/// </summary>
	public enum LockState
	{
		Won,
		Locked,
		Opened
	}

	/// <summary>
	/// State for one design: its chapter list and whether it is fully open. Clear resets both.
	/// </summary>
	internal class LevelDesignStatus
	{
		internal List<ChapterStatus> m_LChapterStatuses = new List<ChapterStatus>();
		internal bool m_FullyOpen = false;

		public LevelDesignStatus()
		{
		}

		public void Clear()
		{
			m_FullyOpen = false;
			m_LChapterStatuses.Clear();
		}
	}

	/// <summary>
	/// Writes one JSON object under "PlayerStatus_" + _filename. It holds a "Chapters_" + design
	/// key entry for each design plus the UnlockedPractice flag. The "Chapters_" and "Levels_" keys
	/// for the same filename are then deleted. Chapter star counts are not written.
	/// </summary>
	public void Save(string _filename)
	{
		Dictionary<string, object> stats  = new Dictionary<string, object>(m_LevelDesignStatuses.Count);
		foreach (var key in m_LevelDesignStatuses.Keys)
		{
			LevelDesignStatus levelDesignStatus = m_LevelDesignStatuses[key];
			Dictionary<string, object> levelDesignStatusJson = LevelDesignStatusToJsonFriendly(levelDesignStatus);

			stats.Add("Chapters_" + key, levelDesignStatusJson);
		}
		stats.Add("UnlockedPractice", m_UnlockedPractice);

		string jsonstats = Json.Serialize(stats);
		PlayerPrefs.SetString("PlayerStatus_" + _filename, jsonstats);

		PlayerPrefs.DeleteKey("Chapters_" + _filename);
		PlayerPrefs.DeleteKey("Levels_" + _filename);
	}

	/// <summary>
	/// Builds {Chapters, FullyOpen}. Each chapter holds Index, LockState, LastLevelWon and a Levels
	/// list of NumLevel, LockState and NbStar, with enums cast to int so MiniJSON can serialize
	/// them.
	/// </summary>
	private Dictionary<string, object> LevelDesignStatusToJsonFriendly(LevelDesignStatus levelDesignStatus)
	{
		List<Dictionary<string, object>> jsonFriendlyChaps = new List<Dictionary<string, object>>(levelDesignStatus.m_LChapterStatuses.Count);

		foreach (ChapterStatus chapterStatus in levelDesignStatus.m_LChapterStatuses)
		{
			Dictionary<string, object> json = new Dictionary<string, object>(5);

			jsonFriendlyChaps.Add (json);
			json.Add("Index", chapterStatus.m_Index);
			json.Add("LockState", (int) chapterStatus.GetLockState() );
			json.Add("LastLevelWon", chapterStatus.m_LastLevelWon);

			List<Dictionary<string, object>> jsonFriendlyLevel = new List<Dictionary<string, object>>();
			foreach ( LevelStatus level in chapterStatus.m_LLevelStatus.Values  )
			{
				Dictionary<string, object> jsonlevel = new Dictionary<string, object>(3);
				jsonlevel.Add("NumLevel", level.m_NumLevel);
				jsonlevel.Add("LockState", (int) level.GetLockState ());
				jsonlevel.Add("NbStar", level.GetNbStar() );

				jsonFriendlyLevel.Add (jsonlevel);
			}
			json.Add ("Levels", jsonFriendlyLevel);

		}
		
		Dictionary<string, object> jsonFriendlylevelDesign = new Dictionary<string, object>(2);
		jsonFriendlylevelDesign.Add ("Chapters", jsonFriendlyChaps);
		jsonFriendlylevelDesign.Add ("FullyOpen", levelDesignStatus.m_FullyOpen);
		return  jsonFriendlylevelDesign;
	}

	static public void Destroy(string _filename)
	{
		PlayerPrefs.DeleteKey("PlayerStatus_" + _filename);
	}

	/// <summary>
	/// Copies the stored JSON string to the new key, then deletes the old key.
	/// </summary>
	static public void Rename(string _newfilename, string _oldfilename)
	{
		string oldJson = PlayerPrefs.GetString("PlayerStatus_" + _oldfilename);

		PlayerPrefs.SetString("PlayerStatus_" + _newfilename, oldJson);
		PlayerPrefs.DeleteKey("PlayerStatus_" + _oldfilename);
	}

	/// <summary>
	/// Leaves the state unchanged when nothing is stored. For each "Chapters_" key, the prefix is
	/// stripped to get the design key; that design's entry is created if needed, cleared and
	/// refilled. Designs missing from the saved data keep their current state. The current
	/// selection is restored afterwards, and a missing UnlockedPractice key reads as false.
	/// </summary>
	public void Load(string _filename)
	{
		const string chaptersPrefixKeyName = "Chapters_";

		string jsonstr = PlayerPrefs.GetString("PlayerStatus_" + _filename);

		if (jsonstr == null || jsonstr.Length == 0)
		{
			return;
		}

		Dictionary<string, object> stats = (Dictionary<string , object>)Json.Deserialize(jsonstr);



		string oldLevelDesign = m_CurrentLevelDesign;
		foreach (var key in stats.Keys)
		{
			if (key.StartsWith(chaptersPrefixKeyName))
			{
				string levelDesignKey = key.Substring(chaptersPrefixKeyName.Length);
				Dictionary<string, object> levelDesignStatusJson = (Dictionary<string, object>)stats[key] ;

				SetCurrentLevelDesign(levelDesignKey);
				CurrentLevelDesignStatus().Clear();
				LoadStatusesForLevelDesign(levelDesignStatusJson);
			}
		}
		SetCurrentLevelDesign(oldLevelDesign); // to not lose default

		m_UnlockedPractice = GetUnlockedPractice(stats);

	}

	private bool GetUnlockedPractice(Dictionary<string, object> statuses)
	{
		bool unlocked = false;
		if(statuses.ContainsKey("UnlockedPractice"))
		{
			unlocked = (bool) statuses["UnlockedPractice"];
		}
		return unlocked;
	}

	/// <summary>
	/// m_FullyOpen is set before the chapters are rebuilt, so UnlockIfFullyOpen may first unlock
	/// each created chapter or level. The saved SetStatus calls then overwrite that, so the saved
	/// states win. A missing key or a value of the wrong type throws.
	/// </summary>
	private void LoadStatusesForLevelDesign(Dictionary<string, object> _LevelDesignStatus)
	{
		bool fullyOpen = (bool) _LevelDesignStatus["FullyOpen"];
		CurrentLevelDesignStatus().m_FullyOpen = fullyOpen;

		List<object> jsonFriendlyChaps = (List<object>) _LevelDesignStatus["Chapters"];

		foreach (object o in jsonFriendlyChaps)
		{
			Dictionary<string, object> json = (Dictionary<string, object>) o;

			int Index = IntOf(json["Index"]);
			ChapterStatus chapter = GetOrCreateChapterStatus(Index);

			chapter.SetStatus((LockState) IntOf(json["LockState"]));
			chapter.m_LastLevelWon = (bool) json["LastLevelWon"];

			List<object> jsonlevels = (List<object>) json["Levels"];
			
			foreach (object o2 in jsonlevels)
			{
				Dictionary<string, object> jsonlevel = (Dictionary<string , object>)o2 ;
				
				string NumLevel = (string)  jsonlevel["NumLevel"];
				LockState LockState = (LockState) IntOf(jsonlevel["LockState"]);
				int NbStar = IntOf(jsonlevel["NbStar"]);

				LevelStatus level = GetOrCreateLevelStatus(Index, NumLevel);
				level.SetStatus(LockState, NbStar);
			}
		}
	}

	/// <summary>
	/// MiniJSON deserializes JSON integers as long, so the boxed value must be unboxed as long
	/// before it is narrowed. Unboxing straight to int would throw InvalidCastException.
	/// </summary>
	private int IntOf(object int64)
	{
		return (int) (long) int64;
	}
}
