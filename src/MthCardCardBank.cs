using System.Collections.Generic;

public class MthCardCardBank
{
    // Classe definissant une carte dans le langage d'equations
    public class EqtCard
    {
        // Le nom inscrit dans le textfield
        public string m_Name;
        // Le nom pour le calcul
        public string m_EqtName;

        // Constructeur
        public EqtCard(string _Name, string _EqtName)
        {
            m_Name = _Name;
            m_EqtName = _EqtName;
        }
    }

    // Classe definissant une carte composite dans le langage d'equations (une addition, une multiplication...)
    public class EqtCardCpx
    {
        // Le nom inscrit dans le textfield
        public string m_Name;
        // Le nom pour le calcul
        public string m_EqtName;
        // La chaine de caracteres decrivant cette carte
        public string m_EqtString;
        // L'arbre de calcul associe
        public MthCardBase m_Meeb;

        // Constructeur
        public EqtCardCpx(string _Name, string _EqtString)
        {
            m_Name = _Name;
            m_EqtName = _Name;
            m_EqtString = _EqtString;
            bool lIsPositiv = true;
            // Decode looks cards up in m_LCardSimple and m_LCardCpx, so Start must have filled the
            // bank before any composite is built.
            m_Meeb = MthCardDecoder.Decode(ref lIsPositiv, m_EqtString);
        }
    }
    // La liste de toutes les cartes simples (non composites)
    public static List<EqtCard> m_LCardSimple = new List<EqtCard>();
    // La liste de toutes les cartes composite
    public static List<EqtCardCpx> m_LCardCpx = new List<EqtCardCpx>();

    // Methode de demarrage (a definir dans le menu profile)
    public static void Start()
    {
        // Start runs only once; a second call returns at once because the simple list is already
        // filled.
        if(m_LCardSimple.Count > 0)
        {
            return;
        }

        // On commence par remplir la liste des cartes simples
        // On commence par rajouter un mecanisme pour faire des mult / div ("x = moi-meme" et quelques variations)
        m_LCardSimple.Add(new EqtCard("Key", "x"));
        m_LCardSimple.Add(new EqtCard("KeyL", "xL"));
        m_LCardSimple.Add(new EqtCard("KeyT", "xT"));
        // Ensuite, on rajoute les cartes classiques
        for (int i = 1; i < 13; i++)
        {
            // Card i maps to a letter starting at 'a' (97), so C1 gives "a" and C12 gives "l"; the
            // L and T variants only reach C10, "j".
            char lChar = (char)(97 + (i - 1));
            m_LCardSimple.Add(new EqtCard("C" + i, "" + lChar));
        }
        for (int i = 1; i < 11; i++)
        {
            char lChar = (char)(97 + (i - 1));
            m_LCardSimple.Add(new EqtCard("C" + i + "L", "" + lChar + "L"));
        }
        for (int i = 1; i < 11; i++)
        {
            char lChar = (char)(97 + (i - 1));
            m_LCardSimple.Add(new EqtCard("C" + i + "T", "" + lChar + "T"));
        }

        // Cartes constantes
        m_LCardSimple.Add(new EqtCard("N0", "0"));
        for (int i = 1; i < 10; i++)
        {
            m_LCardSimple.Add(new EqtCard("N" + i, i.ToString()));
        }
        m_LCardSimple.Add(new EqtCard("N0L", "0L"));
        for (int i = 1; i < 10; i++)
        {
            m_LCardSimple.Add(new EqtCard("N" + i + "L", i.ToString() + "L"));
        }
        m_LCardSimple.Add(new EqtCard("N0T", "0T"));
        for (int i = 1; i < 10; i++)
        {
            m_LCardSimple.Add(new EqtCard("N" + i + "T", i.ToString() + "T"));
        }
    }

    // On regarde si la carte correspondant au _str existe dans les listes de cartes connues
    public static bool CardExist(out string simplifiedname, string _str)
    {
        simplifiedname = string.Empty;

        // On parcourt toutes les cartes connues
        foreach (var lIter in m_LCardSimple)
        {
            // The simple list is searched first, so a composite with the same name as a simple
            // card is never reached.
            if (_str == lIter.m_Name)
            {
                simplifiedname = lIter.m_EqtName;
                return true;
            }
        }
        foreach (var lIter in m_LCardCpx)
        {
            if (_str == lIter.m_Name)
            {
                simplifiedname = lIter.m_EqtName;
                return true;
            }
        }
        // La carte n'existe pas
        return false;
    }
}
