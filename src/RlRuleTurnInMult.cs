/*
 * Handles a click on a card inside a multiplication group. The clicked card is turned, and either
 * a partner card in the same group is turned too, or a new -1 card is inserted at the head of the
 * group when FindTarget returns null. CanExecute stores the parent group in m_mcgm, which
 * FindTarget and ExecuteClic then read, so CanExecute must run first for the same card.
 */
using UnityEngine;

public class RlRuleTurnInMult: RlRuleBase {
    /// <summary>
    /// Group of the last card accepted by CanExecute; state shared with FindTarget and ExecuteClic.
    /// </summary>
    MthCardGroupMult m_mcgm;
    public RlRuleTurnInMult()
    {
        m_Name = "TurnInMult";
    }

    public override bool AcceptEvt(MouseUtil.Type _Type)
    {
        return (_Type == MouseUtil.Type.Clic);
    }

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        if (_Card==null) {
            return false;
        }

        MthCardBase mcbParent = _Card.m_Parent;
        if (mcbParent != null) {
            if (mcbParent.GetType() == typeof(MthCardGroupMult)) {
                m_mcgm = (MthCardGroupMult)mcbParent;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Three passes in priority order: a card other than the clicked one whose m_IsRecto is false;
    /// then, if the clicked card is a number equal to 1 or -1, any other card; and last, the first
    /// number card of value exactly 1. For a group of 2 and 3 with both m_IsRecto true, clicking 2
    /// yields null.
    /// </summary>
    public MthCardGroupBase.EqtGroupElt FindTarget(MthCardBase _Card) {
        // Seul truc qui marche tout le temps: trouver une carte retournee
        MthCardGroupBase.EqtGroupElt eqt = null;
        foreach (MthCardGroupBase.EqtGroupElt eqtCandidat in m_mcgm.m_LEqtGroupElt) {
            if (eqtCandidat.m_Value != _Card && ! eqtCandidat.m_Value.m_IsRecto) {
                eqt = eqtCandidat;
                break;
            }
        }
        if (eqt==null && _Card.GetType() == typeof(MthCardEltNum)) {
            MthCardEltNum cardPresedent = (MthCardEltNum)_Card;
            float fCardPresedent = cardPresedent.m_Value;
            // Exact float comparisons: 1 and -1 match, while 0.999 does not.
            if (fCardPresedent ==1 || fCardPresedent == -1) {
                // Pour une carte avec 1 ou -1, ce cherche n'importe quelle carte
                foreach (MthCardGroupBase.EqtGroupElt eqtCandidat in m_mcgm.m_LEqtGroupElt) {
                    if (eqtCandidat.m_Value != _Card) {
                        eqt = eqtCandidat;
                        break;
                    }
                }
            }
        }
        if (eqt==null) {
            // This last pass does not exclude the clicked card, so a lone 1 in the group can be
            // returned as its own partner.
            foreach (MthCardGroupBase.EqtGroupElt eqtCandidat in m_mcgm.m_LEqtGroupElt) {
                if (eqtCandidat.m_Value.GetType()==typeof(MthCardEltNum)) {
                    MthCardEltNum cardCandidat = (MthCardEltNum)eqtCandidat.m_Value;
                    if (cardCandidat.m_Value==1) {
                        // On chercher le premier 1
                        eqt = eqtCandidat;
                        break;
                    }
                }
            }
        }

        return eqt;
    }

    public override void ExecuteClic(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        MthLevelInst.AddAMove ();
        StartAction( ActionPlaySound.CreatePlaySoundDefault( "Sons/SndEff_T_TurnInMult" ));

        MthCardGroupBase.EqtGroupElt eqt = FindTarget(_Card);
        if (eqt != null)
        {
            // The partner's turn starts as its own action, outside the series that turns the
            // clicked card.
            StartAction(new ActionCardTurn(eqt.m_Value, 0.5f));
        }
        else
        {
            // La nouvelle carte -1 est ajoutée en tete du groupe
            MthCardEltNum mcen = new MthCardEltNum(-1, RlRuleMgr.GetPreferedCardType());
            m_mcgm.m_LEqtGroupElt.Insert(0, new MthCardGroupBase.EqtGroupElt(true, mcen));
            // The parent link is set by hand because the entry is inserted straight into the
            // group's list.
            mcen.m_Parent = m_mcgm;

            // Le groupe se decale d'une carte vers la gauche
            m_mcgm.m_WhereLocal.x -= PrefMgr.m_CardSize * m_mcgm.m_ZoomGlobal.x;

        }

        // The clicked card is turned in both branches, with input blocked in the same series.
        ActionSerie AS = new ActionSerie ();
        AS.AddAction (new ActionCardTurn(_Card, 0.5f));
        AS.AddAction(new ActionBlockInput(m_Name));
        StartAction(AS);

    }
}
