using Log4N;

// Classe de gestion des differents chapitres
public class MthChapterMgr
{
    static public MthChapterInst m_ChapterCurrent;      // Le chapitre actuellement joue
    static public int m_ChapterCurrentID;               // Le numero du chapitre en cours

    public MthChapterMgr()
    {
        
    }
    
    static public MthChapterBk m_ChapterBk = new MthChapterBk();    // Le livre des chapitres
    static public MthLevelBk m_LevelBk = new MthLevelBk();          // Le livre des levels

	// Methode permettant d'activer le chapitre num _which
    static public void StartChapter(int which)
    {
        // An index past the end is clamped to the last chapter; with no chapters loaded it becomes
        // −1 and the lookup throws.
        if (which >= MthChapterBk.GetNbChapter() )
        {
            which = MthChapterBk.GetNbChapter()-1;
        }

        m_ChapterCurrentID = which;

        // Creation du chapitre courant
        m_ChapterCurrent = new MthChapterInst();

        // On Copie la PTO concernee
        m_ChapterCurrent.m_Pto = MthChapterBk.m_LChapterPto[which];
    }

};
