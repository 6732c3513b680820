/*
 * Lets a number card be dragged onto another number card on the same side of the bar in its
 * multiplication group, replacing the target with the product. CanExecute first reads whether the
 * dragged card sits above the bar (its entry's m_Positiv). It then registers a snap target for
 * every other number entry on that same side, with no bound on the product. ExecuteSnappingDragEnd
 * destroys the dragged card and replaces the chosen target with a new number card.
 */
using UnityEngine;

public class RlRuleNmultNToN : RlRuleSnapTargetBase {
    /// <summary>
    /// Side of the bar for the dragged card, rewritten by each CanExecute; it keeps its previous
    /// value if the card is missing from its parent's list.
    /// </summary>
    bool m_StartCardIsAbove = true;

    public RlRuleNmultNToN() {
    }

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card) {
        m_CardStart = null;
        StartSnapTarget();
        if (_Card == null) {
            return false;
        }
        if (_Card.GetType() != typeof(MthCardEltNum)) {
            return false;
        }

        if (MthLevelInst.m_Instance.CardIsOnDeck(_Card)) {
            return false;
        }

        // La carte est elle posee sur la table
        MthCardBase mcbParent = _Card.m_Parent;
        if (mcbParent == null || mcbParent.GetType() != typeof(MthCardGroupMult)) {
            return false;
        }


        // Recupere si la carte est placee sous la barre
        MthCardGroupMult mcgmParent = (MthCardGroupMult)mcbParent;
        // This first loop only finds the dragged card's own entry to read its side; the second
        // loop compares every sibling against that side.
        foreach (MthCardGroupBase.EqtGroupElt eqt in mcgmParent.m_LEqtGroupElt) {
            if (eqt.m_Value == _Card) {
                m_StartCardIsAbove = eqt.m_Positiv;
                break;
            }
        }

        bool bFound = false;

        // Chercher les nombres places du meme cote de la barre que cette carte
        foreach (MthCardGroupBase.EqtGroupElt eqt in mcgmParent.m_LEqtGroupElt) {
            MthCardBase cardFound = eqt.m_Value;
            // Three tests: not the dragged card itself, same side of the bar, and exact number
            // type. With 2 and 5 above and 3 below, dragging 2 targets only 5.
            if (    cardFound != _Card
                    &&  eqt.m_Positiv == m_StartCardIsAbove
                    && cardFound.GetType() == typeof(MthCardEltNum)
                ) {
                RlSnapTarget rst = new RlSnapTarget (RlRuleSnapTargetBase.On (cardFound), this,
                                       eqt.m_Value, RlSnapTarget.Orientation.Complete);
                RegisterSnapTarget (rst);
                bFound = true;
            }

        }
        return bFound;
    }


    public override bool ExecuteSnappingDragEnd (MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        // The casts below depend on CanExecute having registered only number targets and on the
        // base class having stored the dragged card in m_CardStart.
        MthLevelInst.AddAMove ();

        m_CardStart.SetPhantom (false);
        ActionSerie AS = new ActionSerie();
        AS.AddAction (new ActionCardDestroy (m_CardStart));
        StartAction (AS);

        // On remplace l'element sur lequel la regle se base (figure dans
        // m_RSTFound, par la valeur multipliee par la valeur tiree
        AS = new ActionSerie ();
        MthCardEltNum mcenStart = (MthCardEltNum)m_CardStart;
        MthCardEltNum mcenEnd = (MthCardEltNum)m_RSTFound.m_AssociatedCard;
        // Example: dragging 4 onto -3 builds a new card of value -12, which replaces -3.
        float f = mcenStart.m_Value  * mcenEnd.m_Value;
        MthCardEltNum mcenEvolve = new MthCardEltNum (f, RlRuleMgr.GetPreferedCardType ());
        ActionCardReplace acr = new ActionCardReplace (m_RSTFound.m_AssociatedCard, mcenEvolve);
        AS.AddAction (acr);
        StartAction (AS);
        StartAction( ActionPlaySound.CreatePlaySoundDefault( "Sons/SndEff_A_NmultN" ));
        return true;
    }

}
