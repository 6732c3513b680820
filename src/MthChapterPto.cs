using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class MthChapterPto
{
    public static string TheResName;
    public static string TheChapTxt;

    // Le chaptitre PTO doit respecter une serie d'item lui permettant de savoir microgerer ses ressources
    public string m_CurrentFile;
    // L'image de fond pour ce chapitre
    public string m_BackgroundImage;
    // Le max d'etoiles possible pour ce chapitre
    public int m_NbStarMax;
    // Le nombre minimal d'etoiles pour debloquer le mode chapitre
    public int m_NbStarToUnlock = 0;
    // La liste de rules pour ce chapitre
    public List<RlRuleMgr.RuleInfo> m_LRule = new List<RlRuleMgr.RuleInfo>();

    // Le texte correspondant
    private string m_TheText;

	// Compil core
	private MthChapterPto()
    {
        
    }

    public static MthChapterPto BuildFromJson(IDictionary _ChapterData)
    {
        MthChapterPto lRes = new MthChapterPto();
        lRes.SetDataFromJson(_ChapterData);
        return lRes;
    }

    public static MthChapterPto ReadJsonText(string _Txt)
    {
        IDictionary lTheObj = (IDictionary)Json.Deserialize(_Txt);
        return BuildFromJson(lTheObj);
    }

    private void SetDataFromJson(IDictionary _ChapterData)
    {
        // The raw JSON is kept only for the debug display in OnGUISeeText.
        m_TheText = Json.Serialize(_ChapterData);
        // On rajoute les infos concernant le chapitre
        m_BackgroundImage = (string)(_ChapterData["backgroundImage"]);
        // MiniJSON gives integers as long, so they must be unboxed as long before narrowing to
        // int; a missing key or a non-integer value throws.
        m_NbStarMax = (int)((long)_ChapterData["nbMaxStars"]);
        m_NbStarToUnlock = (int)((long)_ChapterData["nbStarsToUnlock"]);

        // A prendre en charge a part...
        m_CurrentFile = (string)(_ChapterData["file"]);
    }

    // Affichage graphique, permettant de voir le JSON associe a ce object de Chapitre
    public void OnGUISeeText()
    {
        UnityEngine.GUI.Label(new UnityEngine.Rect(10, 5, 500, 80), m_TheText);
    }

    // Methode graphique
    public void OnGUIDebug()
    {
        int lY = 30;
        int lItemHeight = 25;

        lY += lItemHeight;
        UnityEngine.GUI.Label(new UnityEngine.Rect(5, lY, 90, lItemHeight), "CurrentFile " + m_CurrentFile);
        lY += lItemHeight;
        UnityEngine.GUI.Label(new UnityEngine.Rect(5, lY, 90, lItemHeight), "ListRules");
        for (int i = 0; i < m_LRule.Count; i++)
        {
            UnityEngine.GUI.Label(new UnityEngine.Rect(100, lY, 300, lItemHeight), m_LRule[i].m_Txt);
            UnityEngine.GUI.Label(new UnityEngine.Rect(400, lY, 400, lItemHeight), ": used(" + m_LRule[i].m_Used + "), auto(" + m_LRule[i].m_Auto + ")");
            lY += lItemHeight;
        }
    }

}
