public class MthChapterInst
{
    // Singleton
    public static MthChapterInst m_Instance = null;

    // Le chapitre utilise
    public MthChapterPto m_Pto;
    // Les level utilises
    public MthLevelInst m_LevelInst;
    // Le level en cours d'utilisation
    public int m_CurrentLevel;
};
