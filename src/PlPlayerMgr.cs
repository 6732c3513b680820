/*
 * Keeps the current player as static state: an avatar (name, image choice and file name), its
 * loaded texture and a PlPlayerStatus. Saved players are registered by file name in a
 * newline-separated string list under the "Players" preferences key. Save writes the status file
 * and adds its name to that list, Load reads a status only when its name is listed, and Destroy
 * removes both. Start builds a default player, loads any saved data for it and opens practice when
 * the player has unlocked it. GetLPlayer rebuilds avatars from the listed file names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// PlPlayerMgr : gere le current player
// - playerAvatar (nom + image)
// - playerStatus (lvl en cours,lvl finit, met a jour les fichiers) gere la sauvegarde du player
public class PlPlayerMgr
{
    public static PlPlayerStatus m_CurrentPlayer;
    public static PlPlayerAvatar m_CurrentPlayerAvatar = null;
    private static Texture2D m_CurrentPlayerAvatarTex;

    // --
    
    
    /// <summary>
    /// DO NOT CALL Start(), it break TestSuite
    /// </summary>
    public static void Start()
    {
        // The null avatar check makes Start a one-time setup; later calls do nothing until
        // SetNoPlayer clears the avatar.
        if (m_CurrentPlayerAvatar == null)
        {
            m_CurrentPlayerAvatar = new PlPlayerAvatar();
            m_CurrentPlayerAvatar.SetNameAndTextureChoice("Joe",1);
            m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
        
            m_CurrentPlayer = new PlPlayerStatus();
            SetCurrentLevelDesign();
            
            LoadPlayer(m_CurrentPlayerAvatar);

            // This only opens practice; a player without the unlock never closes it here.
            if (m_CurrentPlayer.m_UnlockedPractice && !PrefMgr.m_PracticeIsOpen)
            {
                PrefMgr.m_PracticeIsOpen = true;
            }
        }
    }

    public static void SetCurrentLevelDesign()
    {
        if (m_CurrentPlayer == null)
        {
            m_CurrentPlayer = new PlPlayerStatus();
        }
        
        m_CurrentPlayer.SetCurrentLevelDesign(PrefMgr.GetSelectedLevelDesignLoaderKey());
    }
    
    public static List<PlPlayerAvatar> GetLPlayer()
    {
        List<string> toChange = ListStatusFiles();
        List<PlPlayerAvatar> LPlayer = new List<PlPlayerAvatar>();
        
        foreach(string filename in toChange)
        {
            PlPlayerAvatar	player = new PlPlayerAvatar();
            // Entries whose names lack a dot or an underscore are skipped, because
            // CreateFromLongFilename returns false for them.
            if (player.CreateFromLongFilename(filename))
            {
                LPlayer.Add(player);
            }
        }
        
        return LPlayer;
    }
    
    public static Texture2D GetCurrentAvatarTex()
    {
        // The texture is loaded lazily and cached; this needs a current avatar, and the methods
        // that change the avatar reload it.
        if (m_CurrentPlayerAvatarTex == null)
        {
            m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
        }
        
        return m_CurrentPlayerAvatarTex;
    }
    
    public static void CreatePlayer(string _Name, int _ImageNum)
    {
        if (m_CurrentPlayerAvatar == null)
        {
            m_CurrentPlayerAvatar = new PlPlayerAvatar();
        }
        
        m_CurrentPlayerAvatar.SetNameAndTextureChoice(_Name,_ImageNum);
        m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
        // A brand-new status replaces the old one and is saved at once, so the new player's file
        // name joins the Players list immediately.
        m_CurrentPlayer = new PlPlayerStatus();
        SaveCurrentPlayer();
    }
    
    public static void ModifyCurrentPlayer(string _Name, int _ImageNum)
    {
        // chgt du nom du status courant
        PlPlayerStatus.Rename(PlPlayerAvatar.GetFileName(_Name, _ImageNum), m_CurrentPlayerAvatar.m_Filename);
        // The old filename leaves the "Players" list; the caller's save lists the new one.
        Destroy(m_CurrentPlayerAvatar);

        m_CurrentPlayerAvatar.SetNameAndTextureChoice(_Name,_ImageNum);
        m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
    }
    
    public static void DestroyCurrentPlayer()
    {
        PlPlayerStatus.Destroy(m_CurrentPlayerAvatar.m_Filename);
        Destroy(m_CurrentPlayerAvatar);
    }

    static public void SetNoPlayer()
    {
        // Clearing the avatar also lets Start build a default player again.
        m_CurrentPlayerAvatar = null;
        m_CurrentPlayer = null;
    }
    
    public static void CloseAllCurrentPlayer()
    {
        if (m_CurrentPlayer == null)
        {
            return;
        }
        
        m_CurrentPlayer.CloseAllLevelDesigns();
        SaveCurrentPlayer();
    }

    public static void OpenAllCurrentPlayer()
    {
        if (m_CurrentPlayer == null)
        {
            return;
        }
        
        m_CurrentPlayer.OpenAllLevelDesigns();
        SaveCurrentPlayer();
    }
    
    public static void LoadPlayer(PlPlayerAvatar _PlayerAvatar)
    {
        // An existing status object is reused, so if the avatar's file is not listed, Load reads
        // nothing and the status keeps whatever it held before.
        if (m_CurrentPlayer == null)
        {
            m_CurrentPlayer = new PlPlayerStatus();
        }
        m_CurrentPlayerAvatar = _PlayerAvatar;
        m_CurrentPlayerAvatarTex = Resources.Load(m_CurrentPlayerAvatar.m_TexName) as Texture2D;
        Load(m_CurrentPlayer, m_CurrentPlayerAvatar);
    }
    
    public static void SaveCurrentPlayer()
    {
        if (m_CurrentPlayer == null)
        {
            return;
        }
        
        Save(m_CurrentPlayer, m_CurrentPlayerAvatar);
    }
    
    // ----
    private static List<string> ListStatusFiles()
    {
        return PlayerPrefsX.GetStringList("Players", '\n');
    }
    
    private static void SetStatusFiles(List<string> _Files)
    {
        // SetStringList stores nothing for an empty list, so the last removal deletes the key.
        if (_Files.Count == 0)
        {
            PreviewLabs.PlayerPrefs.DeleteKey("Players");
        }
        PlayerPrefsX.SetStringList("Players", _Files);
    }

    private static void Destroy(PlPlayerAvatar _PlayerAvatar)
    {
        List<string> toChange = ListStatusFiles();
        
        // The list is rewritten only when the name is present, but the status file is deleted and
        // the preferences are flushed either way.
        if (toChange.Contains(_PlayerAvatar.m_Filename))
        {
            toChange.Remove(_PlayerAvatar.m_Filename);
            SetStatusFiles(toChange);
        }
        
        PlPlayerStatus.Destroy(_PlayerAvatar.m_Filename);
        
        PreviewLabs.PlayerPrefs.Save();
    }
    
    private static void Load(PlPlayerStatus _Status, PlPlayerAvatar _PlayerAvatar)
    {
        List<string> toChange = ListStatusFiles();
        
        if (toChange.Contains(_PlayerAvatar.m_Filename))
        {
            _Status.Load(_PlayerAvatar.m_Filename);
        }
    }
    
    private static void Save(PlPlayerStatus _Status, PlPlayerAvatar _PlayerAvatar)
    {
        _Status.Save(_PlayerAvatar.m_Filename);
        
        List<string> toChange = ListStatusFiles();
        // The name is appended only if it is absent, so repeated saves never duplicate a list
        // entry.
        if (!toChange.Contains(_PlayerAvatar.m_Filename))
        {
            toChange.Add(_PlayerAvatar.m_Filename);
            SetStatusFiles(toChange);
        }
        
        PreviewLabs.PlayerPrefs.Save();
    }
}
