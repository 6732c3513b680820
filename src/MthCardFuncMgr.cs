using System.Collections.Generic;

public class MthCardFuncMgr
{
    // Classe gerant une fonction et ses parametres
    public class FuncPto
    {
        // Nom de la fonction
        public string m_Name;
        // Nombre d'arguments consideres
        public NbArgType m_NbArgType;
        // Faut-il des brackets ?
        public bool m_NeedBracket = true;
    };
    // Type de nombre d'arguments d'une fonction
    public enum NbArgType
    {
        None = 0,
        One = 1,
        Two = 2,
        Any = 3
    }
    // La list de fonctions
    public List<FuncPto> m_LFunc = new List<FuncPto>();

    void Start()
    {
        FuncPto lFuncP;

        lFuncP = new FuncPto();
        lFuncP.m_Name = "add";
        lFuncP.m_NbArgType = NbArgType.Any;
        m_LFunc.Add(lFuncP);

        // Fonction Multiplication : Signature classique
        lFuncP = new FuncPto();
        lFuncP.m_Name = "mult";
        lFuncP.m_NbArgType = NbArgType.Any;
        m_LFunc.Add(lFuncP);

        // Fonction Multiplication à deux facteurs accolee (et pas accolee !)
        lFuncP = new FuncPto();
        lFuncP.m_Name = "mult";
        lFuncP.m_NbArgType = NbArgType.Two;
        m_LFunc.Add(lFuncP);
    }
}
