/*
 * Reads level text resources from a folder chosen by a saved level-design key, held in a single
 * shared instance. GetLevelDesignLoaders builds a fresh key-to-loader dictionary on each call.
 * ReadFileText looks up the selected key, which falls back to "AppStore" until a key is saved. The
 * setters save only keys from that dictionary or its default, so the lookup finds them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameDataMgr
{
	private GameDataMgr() {}

	private static readonly GameDataMgr m_Instance = new GameDataMgr();

	public static GameDataMgr Instance {
		get {
            return m_Instance;
		}
	}

    public string ReadChapterBkText()
    {
        return ReadFileText("ChapterBk");
    }
    public string ReadChapterText(string _Filename)
    {
        return ReadFileText(_Filename);
    }
    //---------------------
    private string m_SavedLevelDesign;

    public void SetLevelDesignOrDefault(string _Current)
    {
        List<string> _Keys = GetLevelDesignLoadersKeys();
        // An unknown or null key gives -1, which falls back to the first key.
        int _Idx = FindIdx(_Keys, _Current);

        if (_Idx == -1)
        {
            _Idx = 0 ;
        }

        string _NextLevelDesign = _Keys[_Idx];
        SaveLevelDesign(_NextLevelDesign);
    }
    public List<string> GetLevelDesignLoadersKeys()
    {
        return new List<string>(GetLevelDesignLoaders().Keys);
    }

    /// <summary>
    /// Advances to the next key in the dictionary's key order, wrapping to the first; an unknown
    /// current key gives -1 + 1 = 0.
    /// </summary>
    public string NextLevelDesign()
    {
        string _Current = SelectedLevelDesignLoaderKey();
        List<string> _Keys = GetLevelDesignLoadersKeys();
        int _Idx = FindIdx(_Keys, _Current);
        int _NextIdx = _Idx + 1;
        if (_NextIdx >= _Keys.Count)
        {
            _NextIdx = 0;
        }
        string _NextLevelDesign = _Keys[_NextIdx];
        SaveLevelDesign(_NextLevelDesign);
        return _NextLevelDesign;
    }

    public void SwitchToPractice()
    {
        SaveLevelDesign("Practice");
    }

    public void SwitchToDefault()
    {
        SaveLevelDesign(DefaultLevelDesignLoaderKey());
    }

    /// <summary>
    /// Returns the last matching index, or -1 when none matches.
    /// </summary>
    private int FindIdx(List<string> keys, string current)
    {
        int _Result = -1;
        for (int i = 0; i < keys.Count; i++)
        {
            string _Key = keys[i];
            if (_Key == current)
            {
                _Result = i;
            }
        }
        return _Result;
    }

    private void SaveLevelDesign(string _NextLevelDesign)
    {
        m_SavedLevelDesign = _NextLevelDesign;
    }

    private IDictionary<string, LevelDesignLoader> GetLevelDesignLoaders()
    {
        IDictionary<string, LevelDesignLoader> _Loaders = new Dictionary<string, LevelDesignLoader>();

        _Loaders.Add("AppStore", new ResourceLevelDesignLoader("LevelAppStore"));
        _Loaders.Add("Practice", new ResourceLevelDesignLoader("LevelPractice"));

        return _Loaders;
    }

    public string SelectedLevelDesignLoaderKey()
    {
        if (m_SavedLevelDesign != null)
        {
            return m_SavedLevelDesign;
        }

        return DefaultLevelDesignLoaderKey();
    }

    private string DefaultLevelDesignLoaderKey()
    {
        return "AppStore";
    }

    private string ReadFileText(string _Filename)
    {
        string _Key = SelectedLevelDesignLoaderKey();
        LevelDesignLoader _Loader = GetLevelDesignLoaders()[_Key];
        return _Loader.ReadFileText(_Filename);
    }

    private interface LevelDesignLoader {
        string ReadFileText(string _Filename);
    }

    internal class ResourceLevelDesignLoader : LevelDesignLoader {
        readonly string m_Folder;

        internal ResourceLevelDesignLoader(string _Folder)
        {
            m_Folder = _Folder;
        }

        /// <summary>
        /// Loads folder/filename from Resources. A missing asset makes Resources.Load return null,
        /// so reading .text throws.
        /// </summary>
        public string ReadFileText(string _Filename)
        {
            string _ResourceFilename = m_Folder + "/" +  _Filename;
            TextAsset _Data = (TextAsset)Resources.Load(_ResourceFilename);
            return _Data.text;
        }
    }
}
