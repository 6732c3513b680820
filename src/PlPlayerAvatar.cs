/*
 * Holds a player's name and avatar image choice, and derives from them the texture resource path
 * and a save file name of the form Name_Num.txt. CreateFromLongFilename parses such a file name
 * back into the same fields.
 */
using System;
using UnityEngine;

// PlPlayerAvatar : management for LongFilename <=> Name and TextureName
public class PlPlayerAvatar
{
    public string m_Name = "new";
    public string m_TexName = "Images/Avatars/avata1";
    public int m_TexNum = 1;
    
    public static int GetNbTexture()
    {
        return 26;
    }
    public static string GetTextureName(int which)
    {
        // Wraps any index from -2599 up into 1..26: 1 gives avata1, 27 gives avata1 again, and 0
        // gives avata26.
        return "Images/Avatars/avata" + ((which + 2600 - 1) % GetNbTexture()  + 1);
    }
    
    // <Name>_<TexNum>.txt
    public string m_Filename = "new_1";

    public static string GetFileName(string _Name, int _TexNum)
    {
        return _Name + "_" + _TexNum + ".txt";
    }
    
    
    
    
    // ---
    
    public void SetNameAndTextureChoice(string _Name, int _TexNum)
    {
        m_Name = _Name;
        m_TexNum = _TexNum;
        m_TexName = GetTextureName(_TexNum);
        m_Filename = GetFileName(_Name, _TexNum);
    }
    
    public bool CreateFromLongFilename(string _LongFilename)
    {
        if (_LongFilename == null)
        {
            Debug.Log("LongFilename null in CreateFromLongFilename()");
            return false;
        }
        
        int lastSlash = _LongFilename.LastIndexOf("/");
        string filename, name, num;
        int lastDot = _LongFilename.LastIndexOf(".");
        if (lastDot == -1)
        {
            Debug.Log("LongFilename does not contain a dot : (" + _LongFilename + ") in CreateFromLongFilename()");
            return false;
        }
        
        // Takes the text between the last slash and the last dot; with no slash, lastSlash is -1
        // and the start is 0, so dir/Joe_3.txt and Joe_3.txt both yield Joe_3.
        filename = _LongFilename.Substring(lastSlash + 1, lastDot - lastSlash - 1);
        
        int lastUnderscore = filename.LastIndexOf("_");
        if (lastUnderscore == -1)
        {
            Debug.Log("LongFilename does not contain a _ : (" + _LongFilename + ") in CreateFromLongFilename()");
            return false;
        }
        
        // Splitting at the last underscore lets names contain underscores, so My_Joe_3 gives the
        // name My_Joe and the number 3. A non-numeric suffix makes Int32.Parse throw instead of
        // returning false.
        name = filename.Substring(0, lastUnderscore);
        num = filename.Substring(lastUnderscore + 1);
        
        this.SetNameAndTextureChoice(name, Int32.Parse(num));
        
        return true;
    }
}
