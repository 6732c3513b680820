/*
 * Static hand-off between scenes: m_LevelToLoad names the level that MainScript opens, and the
 * helpers build and load dragon texture paths from a chapter and a level index.
 */
using UnityEngine;

public class ScInfoMgr {
  public static string m_LevelToLoad = null;
  
  public static Texture2D[] m_ATexDragon = new Texture2D[10];
  
  public static string[] m_ATexDragonName = new string[10];

  /// <summary>
  /// The index becomes GetLevel plus one, so chapter 0 with GetLevel 2 gives "Dragons/L1_03" at
  /// full size.
  /// </summary>
  public static string GetDragonTexName(int _numChapter, int _numLevel, bool _HalfSize) {
    string levelId = MthChapterMgr.m_LevelBk.FindLevelId(_numLevel);
    int indexNr = MthLevelBk.GetLevel(levelId) + 1;
    string name = "Dragons/L";
    if (_HalfSize) {
      name += "Demi/L";
    }
    name += (_numChapter + 1) + "_0" + indexNr;
    return name;
  }
  
public static Texture2D GetDragonTex(int _numChapter, int _numLevel, bool _HalfSize) {
    string name = GetDragonTexName(_numChapter, _numLevel, _HalfSize);
    return Resources.Load(name) as Texture2D;
  }
  
/// <summary>
/// Depends on MainScript.m_Instance, so it is valid only after a play scene's Awake.
/// </summary>
public static string GetCurrentDragonTexName(bool _HalfSize) {
    return GetDragonTexName(
      MthChapterMgr.m_ChapterCurrentID,
      MainScript.m_Instance.m_CurrentLevelIdx,
      _HalfSize
    );
  }

  public static Texture2D GetCurrentDragonTex(bool _HalfSize) {
    var name = GetCurrentDragonTexName(_HalfSize);
    return Resources.Load(name) as Texture2D;
  }
}
