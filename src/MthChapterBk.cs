using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Log4N;

public class MthChapterBk
{
    private static Logger m_Logger = LogManager.getLogger(typeof(MthChapterBk), Level.Error);

    public MthChapterBk()
    {
        if (m_Inst == null)
            m_Inst = this;
    }
    // Singleton du livre des chapitres
    private static MthChapterBk m_Inst = null;
    // La liste des chapitres
    public static List<MthChapterPto> m_LChapterPto = new List<MthChapterPto>();
    // La liste des Levels du livre de level (que l'on considere tout le temps saisi)
    public static List <MthLevelPto> m_LLevelPto;

    public static int GetNbChapter()
    {
        return m_LChapterPto.Count;
    }

    public static void Start()
    {
        m_LChapterPto.Clear();
        string lText = GameDataMgr.Instance.ReadChapterBkText();
        object lObj = Json.Deserialize(lText);
        // The JSON root must be an array of chapter objects, or this cast throws.
        List<object> lLObj = (List<object>)lObj;
        for (int i = 0; i < lLObj.Count; i++)
        {
            IDictionary lDict = (IDictionary)(lLObj[i]);
            MthChapterPto lChapterPto = MthChapterPto.BuildFromJson(lDict);
            m_LChapterPto.Add(lChapterPto);
        }
    }
}
