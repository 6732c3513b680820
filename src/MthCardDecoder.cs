using System.Collections.Generic;
using Log4N;

public class MthCardDecoder
{
    // Le logger
    private static Logger m_Logger = LogManager.getLogger(typeof(MthCardDecoder), Level.Error);

    // La méthode principale, capable de décoder une chaine de caractere
    // Fournie en entree un arbre d'equation
    // Renvoit si la valeur fournie etait signee (pour les sommes)
    public static MthCardBase Decode(ref bool _isPositiv, string _str)
    {
        // A plain value or an unknown name leaves this true; only a function name with a leading
        // '-' sets it to false.
        _isPositiv = true;

        // Nettoyage de la string d'entrée
        string lStr = StringUtil.RemoveAllWhite(_str);
        // La chaine est vide, on renvoit le meeb par defaut
        if (lStr.Length == 0)
        {
            // An empty or whitespace-only string gives a default base node, not null.
            return new MthCardBase();
        }

        string lFuncName = string.Empty;
        string lInsBrac = string.Empty;
        string lOutsBrac = string.Empty;
        bool lIsBrack = StringUtil.FindBracketBloc(ref lFuncName, ref lInsBrac, ref lOutsBrac, lStr);
        // Notre string n'est pas une fonction
        if (!lIsBrack)
        {
            // Premier cas : C'est une carte valeur
            bool lIsNeg = false;
            // On gere ici les cas negatifs
            if (lStr[0] == '-')
            {
                lIsNeg = true;
                lStr = lStr.Substring(1);
            }
            string lCorrespondingCard;
            // Attention, il faut préciser les valeurs constantes "0" par rapport aux cartes de calcul "x"
            if (MthCardCardBank.CardExist(out lCorrespondingCard, lStr))
            {
                // On ajoute eventuellement le signe negatif correspondant
                if (lIsNeg)
                {
                    lCorrespondingCard = "-" + lCorrespondingCard;
                }

                // On recupere le type de carte
                MthCardPto.CardType lCardType = MthCardPto.CardType.Pokemon;
                // The L suffix is tested before T, and each removes one trailing character, so
                // "aL" becomes "a" with Letter type.
                if (lCorrespondingCard[lCorrespondingCard.Length - 1] == 'L')
                {
                    lCardType = MthCardPto.CardType.Letter;

                    lCorrespondingCard = lCorrespondingCard.Substring(0, lCorrespondingCard.Length - 1);
                }
                if (lCorrespondingCard[lCorrespondingCard.Length - 1] == 'T')
                {
                    lCardType = MthCardPto.CardType.Transparent;

                    lCorrespondingCard = lCorrespondingCard.Substring(0, lCorrespondingCard.Length - 1);
                }

                // On utilise l'implementation de card correspondante
                MthCardEltStr lTheStr;
                // The test is on the input card name, such as "N3", not on the equation name; the
                // Key cards map to "x" and so stay strings, and so does a composite card whose
                // name holds an N but is no number.
                float lValue;
                if (lStr.Contains("N") && float.TryParse(lCorrespondingCard, out lValue))
                {
                    lTheStr = new MthCardEltNum(lValue, lCardType);
                }
                else
                {
                    lTheStr = new MthCardEltStr(lCorrespondingCard, lCardType);
                }
                // A leading '-' is stored as the card shown on its back (not recto), and the '-'
                // is also kept in the stored name.
                lTheStr.m_IsRecto = !lIsNeg;
                return lTheStr;
            }
            m_Logger.Debug("Card not found in : {0}", lStr);
            MthCardCardBank.CardExist(out lCorrespondingCard, lStr);
        }

        // On est ici pour decoder une somme d'elements, ou l'un de ses elements est groupe dans une fonction speciale (comme multiplication)
        if (lFuncName.Length > 0)
        {
            if (lFuncName[0] == '-')
            {
                _isPositiv = false;
                lFuncName = lFuncName.Substring(1);
            }
        }
        // An unknown function name, or a card not found in the bank, falls through to a default
        // base node.
        if (lFuncName == "add")
        {
            // Cas de decoupage d'une somme
            return DecodeAdd(lInsBrac);

        }
        else if (lFuncName == "mult")
        {
            // Cas de decoupage d'une multiplication
            return DecodeMult(lInsBrac);
        }
        else if (lFuncName == "div")
        {
            // Cas de decoupage d'une division
            return DecodeDiv(lInsBrac);
        }
        return new MthCardBase();
    }

    // Methode de decodage des sommes d'ecritures
    public static MthCardGroupAdd DecodeAdd(string _inside)
    {
        MthCardGroupAdd lGroupAdd = new MthCardGroupAdd();

        // On recupere tous les parametres au premier niveau
        List<string> lAScope = StringUtil.FindParam(_inside);

        // Pour chacun de ces parametres
        foreach (var lIter in lAScope)
        {
            MthCardGroupBase.EqtGroupElt lGrpElt = new MthCardGroupBase.EqtGroupElt();
            lGrpElt.m_Value = Decode(ref lGrpElt.m_Positiv, lIter);

            lGroupAdd.m_LEqtGroupElt.Add(lGrpElt);
        }
        return lGroupAdd;
    }
    // Methode de decodage des multiplications d'ecritures
    public static MthCardGroupMult DecodeMult(string _inside)
    {
        MthCardGroupMult lGroupMult = new MthCardGroupMult();

        // On recupere tous les parametres au premier niveau
        List<string> lAScope = StringUtil.FindParam(_inside);

        // Pour chacun de ces parametres
        foreach (var lIter in lAScope)
        {
            bool lTemp = false;
            MthCardGroupBase.EqtGroupElt lGrpElt = new MthCardGroupBase.EqtGroupElt();
            // Signs inside a product are discarded; each factor keeps the default m_Positiv of a
            // new element.
            lGrpElt.m_Value = Decode(ref lTemp, lIter);

            lGroupMult.m_LEqtGroupElt.Add(lGrpElt);
        }
        return lGroupMult;
    }
    // Methode de decodage des divisions d'ecritures
    public static MthCardGroupMult DecodeDiv(string _inside)
    {
        MthCardGroupMult lGroupMult = new MthCardGroupMult();

        // On recupere tous les parametres au premier niveau
        List<string> lAScope = StringUtil.FindParam(_inside);
        if (lAScope.Count != 2)
        {
            m_Logger.Error("Div a {0} Params", lAScope.Count);
        }

        bool lTemp = false;
        // Premier params = Numerateur, Dernier params = Denominateur
        // Numerateur :
        MthCardGroupBase.EqtGroupElt lGrpElt = new MthCardGroupBase.EqtGroupElt();
        // Only the first two parameters are read; with fewer than two, indexing throws after the
        // error has been logged.
        lGrpElt.m_Value = Decode(ref lTemp, lAScope[0]);
        lGroupMult.m_LEqtGroupElt.Add(lGrpElt);

        // Denominateur :
        lGrpElt = new MthCardGroupBase.EqtGroupElt();
        lGrpElt.m_Value = Decode(ref lTemp, lAScope[1]);
        // The denominator is held as a non-positive factor of a product, so a/b is stored as a ×
        // b⁻¹.
        lGrpElt.m_Positiv = false;
        lGroupMult.m_LEqtGroupElt.Add(lGrpElt);

        // On prends le parti pris de supprimer la fonction mult de la fonction div designee
        lGroupMult.MultRemoveChildMult();

        return lGroupMult;
    }
}
