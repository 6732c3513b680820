using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level BK is everything you have to know about a level
/// </summary>
public class MthLevelBk
{
    static Logger m_Logger = LogManager.getLogger(typeof(MthLevelBk), Level.Error);

    /// <summary>
    /// STATIC
    ///  One Level BK
    ///  </summary>
    public static MthLevelBk m_Inst = null;

    /// <summary>
    /// the equation for the debug purpose
    /// </summary>
    public MthLevelPto m_LvlDebug;

    //----------------------------------
    // Data
    //----------------------------------

    //List of file names
    public string m_Filename;
    IDictionary m_ChapterData;

    //---------------------------
    //New info to take into account sublevel AND sublevelId
    //---------------------------
    //====================================
    //how many sublevel and which ?
    public List<LevelInfo> m_LevelInfo = new List<LevelInfo>();

    public class SubLevelInfo
    {
        public string m_Name = string.Empty; //equal levelid

        public SubLevelInfo(string _name)
        {
            m_Name = _name;
        }
    }

    public class LevelInfo
    {
        //Which subslevel ? and what is the file to open :)
        public List<SubLevelInfo> m_LSubLevelInfo = new List<SubLevelInfo>();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public MthLevelBk()
    {
        // The first instance built becomes the static one. Later instances never replace it, so
        // the static getters keep reading the first one's m_LevelInfo.
        if (m_Inst == null)
        {
            m_Inst = this;
        }
    }

    /// <summary>
    /// Start a chapter. Build where to look
    /// </summary>
    /// <param name="_Chapter">_Chapter.</param>
    public void StartChapter(MthChapterPto _Chapter)
    {
        //Which file ?
        m_Filename = _Chapter.m_CurrentFile;

        //Read the file :
        string data = GameDataMgr.Instance.ReadChapterText(m_Filename);

        //Convert the chapter file :)
        m_ChapterData = (IDictionary) MiniJSON.Json.Deserialize(data);

        // The index built here depends on m_ChapterData, so it has to run after the deserialize.
        CountLevels();
    }

    /// <summary>
    /// Load a Levle json to get the good equation.
    /// </summary>
    /// <returns>The equation.</returns>
    /// <param name="_LevelId">_ level identifier.</param>
    public void LoadLevelById(string _LevelId)
    {
        IDictionary pLevel = FindLevelData(_LevelId);
        m_LvlDebug = MthLevelPto.BuildFromJson(pLevel, m_Filename, _LevelId);
    }

    IDictionary FindLevelData(string _LevelId)
    {
        //Find the level :
        List<object> levelList = (List<object>) m_ChapterData["levels"];
        IDictionary currentLevel = (IDictionary) levelList[FindLevelIdx(_LevelId)];

        // The level entry wraps its equation data under "config". Only that inner dictionary is
        // handed to the builder.
        return (IDictionary) currentLevel["config"];
    }

    /// <summary>
    /// Return the number of level in the current chapter
    /// </summary>
    /// <returns>The levels.</returns>
    public int NbLevels()
    {
        List<object> levelList = (List<object>) m_ChapterData["levels"];
        return (levelList.Count);
    }

    /// <summary>
    /// Return the level id for the _LevelIdx in the current chapter.
    /// </summary>
    /// <returns>The level identifier.</returns>
    /// <param name="_LevelIdx">_ level index.</param>
    public string FindLevelId(int _LevelIdx)
    {
        List<object> levelList = (List<object>) m_ChapterData["levels"];
        IDictionary currentLevel = (IDictionary) levelList[_LevelIdx];
        return (string) currentLevel["levelId"];
    }

    /// <summary>
    /// Return the level index providing a level name
    /// </summary>
    /// <returns>The level index.</returns>
    /// <param name="_LevelId">_ level identifier.</param>
    public int FindLevelIdx(string _LevelId)
    {
        List<object> levelList = (List<object>) m_ChapterData["levels"];

        int iLvl = 0;
        foreach (object level in levelList)
        {
            IDictionary currentLevel = (IDictionary) level;
            string curLevel = (string) currentLevel["levelId"];
            if (curLevel == _LevelId)
            {
                return (iLvl);
            }
            iLvl++;
        }
        // -1 means the id was not found. FindLevelData passes this straight to the list indexer,
        // which then throws.
        return (-1);
    }

    /// <summary>
    /// Prepare some data for the menu
    /// </summary>
    void CountLevels()
    {
        // Clearing first keeps a second StartChapter call from appending sublevels onto the
        // previous chapter's lists.
        m_LevelInfo.Clear();

        //Loop on all level
        List<object> levelList = (List<object>) m_ChapterData["levels"];
        foreach (object level in levelList)
        {
            IDictionary currentLevel = (IDictionary) level;
            string curLevel = (string) currentLevel["levelId"];

            //Make sure the array of LevelInfo exsit
            int _iLevel = GetLevel(curLevel);

            // Grows the list up to the parsed level number, so gaps in the numbering leave empty
            // LevelInfo entries whose sublevel count is 0. For example, ids "10" and "30" give
            // three entries, and entry 2 is empty.
            while (m_LevelInfo.Count <= _iLevel)
            {
                m_LevelInfo.Add(new LevelInfo());
            }

            SubLevelInfo subLevel = new SubLevelInfo(curLevel);

            m_LevelInfo[_iLevel].m_LSubLevelInfo.Add(subLevel);
        }
    }

    //---------------------------------------------
    // Convert Level / Name
    //---------------------------------------------

    static public int GetLevel(string _levelId)
    {
        // Only the first character of the id is read, so "23" gives level 2 and level numbers
        // above 9 cannot be expressed. A non-digit first character makes int.Parse throw.
        return int.Parse(_levelId[0].ToString());
    }

    static public int GetSubLevel(string _levelId)
    {
        // The second character is the sublevel digit, so a level id shorter than two characters
        // throws here.
        return int.Parse(_levelId[1].ToString());
    }

    static public int GetNbLevel()
    {
        return m_Inst.m_LevelInfo.Count;
    }

    static public int GetNbSubLevel(int _LevelID)
    {
        // Out-of-range level numbers report zero sublevels instead of throwing. Negative numbers
        // are not caught here.
        if (_LevelID >= GetNbLevel())
        {
            return (0);
        }
        return (m_Inst.m_LevelInfo[_LevelID].m_LSubLevelInfo.Count);
    }

    //Use the inside j text file
    static public string GetSubLevelId(int _LevelID, int _SubLevelIdx)
    {
        // This is the only getter that tolerates a missing instance. The others dereference m_Inst
        // directly.
        if (m_Inst == null || m_Inst.m_LevelInfo == null)
        {
            return (null);
        }
        if (_LevelID >= GetNbLevel())
        {
            return (null);
        }
        if (_SubLevelIdx >= GetNbSubLevel(_LevelID))
        {
            return (null);
        }
        return (m_Inst.m_LevelInfo[_LevelID].m_LSubLevelInfo[_SubLevelIdx].m_Name);
    }

    static public string GetSubLevelFilename(int _LevelID, int _SubLevelIdx)
    {
        if (_LevelID >= GetNbLevel())
        {
            return (null);
        }
        if (_SubLevelIdx >= GetNbSubLevel(_LevelID))
        {
            return (null);
        }
        return m_Inst.m_LevelInfo[_LevelID].m_LSubLevelInfo[_SubLevelIdx].m_Name;
    }
}
