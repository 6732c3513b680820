using UnityEngine;

/// <summary>
/// Click on a lone card on a board top level wraps it with a -1 into a new mult group and flips it.
/// </summary>
public class RlRuleTurnOnlyCard: RlRuleBase {
    // Si on clique sur une carte seule sur la table, on la tourne et on la place avec une carte -1 dans un groupe Mult

    MthCardGroupAdd m_Board;
    public RlRuleTurnOnlyCard()
    {
        m_Name = "TurnOnlyCard";
    }

    public override bool AcceptEvt(MouseUtil.Type _Type)
    {
        return (_Type == MouseUtil.Type.Clic);
    }

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        if (_Card == null)
        {
            return false;
        }

        // Groups are refused, only single cards are wrapped.
        if (_Card.IsAGroup())
        {
            return false;
        }

        if (MthLevelInst.m_Instance.CardIsOnTopOfLeftBoard(_Card))
        {
            // The cast assumes each board side is an add group.
            m_Board = (MthCardGroupAdd)MthLevelInst.m_Instance.GetEqtLine().m_LeftSide;
            return true;
        }

        if (MthLevelInst.m_Instance.CardIsOnTopOfRightBoard(_Card))
        {
            m_Board = (MthCardGroupAdd)MthLevelInst.m_Instance.GetEqtLine().m_RightSide;
            return true;
        }

        return false;
    }

    public override void ExecuteClic(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        MthLevelInst.AddAMove ();
        // on va transformer cette carte en un groupe de deux cartes:
        // une carte -1 et la carte retournee.

        MthCardGroupMult cgm = new MthCardGroupMult();
        MthCardEltNum mcenOpposite = new MthCardEltNum(-1, RlRuleMgr.GetPreferedCardType());
        // The -1 copies the zoom so both cards in the new group have the same size.
        mcenOpposite.m_ZoomLocal = _Card.m_ZoomLocal;
        mcenOpposite.m_ZoomGlobal = _Card.m_ZoomGlobal;

        cgm.Add(mcenOpposite);

        cgm.Add(_Card);
        cgm.m_WhereLocal = _Card.m_WhereLocal;
        // The group takes the card's place shifted left one card width, with the card at its
        // origin.
        cgm.m_WhereLocal.x -= PrefMgr.m_CardSize * cgm.m_ZoomGlobal.x;
        _Card.m_WhereLocal.x = 0;
        _Card.m_WhereLocal.y = 0;

        // Il faut remplacer la carte dans le board
        foreach(MthCardGroupBase.EqtGroupElt eqt in m_Board.m_LEqtGroupElt)
        {
            if (eqt.m_Value == _Card)
            {
                // The board entry now holds the group, so the card is only reachable through the
                // group.
                eqt.m_Value = cgm;
                cgm.m_Parent = m_Board;
            }
        }


        ActionSerie AS = new ActionSerie();
        AS.AddAction(new ActionCardTurn(_Card, 0.5f));
        AS.AddAction(new ActionBlockInput(m_Name));
        StartAction(AS);
        StartAction( ActionPlaySound.CreatePlaySoundDefault( "Sons/SndEff_T_TurnInMult" ));
    }
}
