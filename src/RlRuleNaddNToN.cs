/*
 * Lets a number card be dragged onto another number card in the same addition group, merging the
 * two into one card that holds their sum. CanExecute runs at drag start, resets the inherited snap
 * state and registers a snap target for each sibling number whose sum with the dragged card has a
 * magnitude below 10. ExecuteSnappingDragEnd then uses m_CardStart and m_RSTFound, which the base
 * class fills during the drag, to destroy the dragged card and replace the target with the sum.
 */
using UnityEngine;

public class RlRuleNaddNToN: RlRuleSnapTargetBase
{
    public RlRuleNaddNToN()
    {
    }

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        // Clearing the start card and the target list first means a rejected card leaves no
        // targets behind from an earlier drag.
        m_CardStart = null;
        StartSnapTarget ();

        if (_Card==null) {
            return false;}

        // The exact type comparison rejects subclasses of MthCardEltNum as well.
        if (_Card.GetType()!=typeof(MthCardEltNum)) {
            return false;}

        if  (MthLevelInst.m_Instance.CardIsOnDeck(_Card)){
            return false;
        }

        MthCardBase mcbParent = _Card.m_Parent;
        // Only cards whose direct parent is an addition group qualify; a null parent or any other
        // group type is refused.
        if (mcbParent==null || mcbParent.GetType()!=typeof(MthCardGroupAdd)) {

            return false;
        }
        MthCardEltNum mcenCard = (MthCardEltNum)_Card;
        MthCardGroupAdd mcgaParent = (MthCardGroupAdd)mcbParent;
        bool bFound = false;
        foreach (MthCardGroupBase.EqtGroupElt eqt in mcgaParent.m_LEqtGroupElt) {
            MthCardBase cardFound = eqt.m_Value;
            if (cardFound!=_Card) {
                if (cardFound.GetType()==typeof(MthCardEltNum)) {
                    MthCardEltNum mcenTest = (MthCardEltNum)cardFound;
                    float f = mcenTest.m_Value+mcenCard.m_Value;
                    // Only pairs whose sum lies strictly between -10 and 10 become targets: 4 and
                    // 7 give 11 and are skipped, while 4 and -7 give -3 and are registered.
                    if (Mathf.Abs(f)<10){
                        RlSnapTarget rst = new RlSnapTarget(RlRuleSnapTargetBase.On(cardFound), this, eqt.m_Value, RlSnapTarget.Orientation.Complete);
                        RegisterSnapTarget(rst);
                        bFound = true;
                    }
                }
            }
        }

        return bFound;
    }

    public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        // The casts below rely on CanExecute registering only number targets and on
        // ExecuteDragStart having stored the dragged card.
        MthLevelInst.AddAMove ();

        m_CardStart.SetPhantom(false);
        ActionSerie AS = new ActionSerie();
        AS.AddAction(new ActionCardDestroy (m_CardStart));
        StartAction (AS);

        AS = new ActionSerie ();
        MthCardEltNum mcenStart = (MthCardEltNum)m_CardStart;
        MthCardEltNum mcenEnd = (MthCardEltNum)m_RSTFound.m_AssociatedCard;
        // Example: dragging 3 onto -5 replaces -5 with a new card of value -2 in the preferred
        // card type.
        float f = mcenStart.m_Value + mcenEnd.m_Value;            
        MthCardEltNum mcenEvolve = new MthCardEltNum(f, RlRuleMgr.GetPreferedCardType());
        AS.AddAction(new ActionCardReplace (m_RSTFound.m_AssociatedCard, mcenEvolve));
        StartAction (AS);
        StartAction( ActionPlaySound.CreatePlaySoundDefault ("Sons/SndEff_A_NaddN"));
        return true;
    }

}
