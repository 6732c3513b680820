using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Not a snap-rect rule: snapping uses the nearest card and the shared card target list.
/// </summary>
public class RlRuleXmXTo0: RlRuleBase {
    // Pour les op oppose: ex: -x + x = 0
    // L'idée est de glisser une carte sur l'autre, pour
    // les annuler

    public MthCardBase m_CardStart;
    public MthCardBase m_CardSnapped;

    public RlRuleXmXTo0()
    {
      m_Name = "XmXTo0";
    }

    public override bool AcceptEvt(MouseUtil.Type _Type) {
        return (_Type == MouseUtil.Type.DragStart);
    }

    /// <summary>
    /// Finds cards on an add side opposite to _Card and flags them as snap candidates; any other
    /// side type gives an empty list.
    /// </summary>
    List<MthCardBase> SideContainsInverse(MthCardBase _Card, MthCardBase _Side) {
        List<MthCardBase> LRet = new List<MthCardBase>();
        // On cherche si le reciproque de _Card existe sur _Side
        if (_Side.GetType() == typeof(MthCardGroupAdd)) {
            MthCardGroupAdd mcga = (MthCardGroupAdd)_Side;
            int Count = mcga.Count();
            for (int i = 0; i < Count; i++) {
                if (_Card.IsOppositeValue(mcga.Get(i))) {
                    LRet.Add (mcga.Get(i));
                }
            }
        }
        // Targets stay in the shared list until StopSnap runs, even if CanExecute returns false.
        foreach(MthCardBase mcb in LRet) {
            RlSnapMgr.AddCardTarget(mcb);
        }
        return LRet;
    }

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card) {
        // la carte tiree doit etre sur la table et pas sur un groupe
        if (_Card == null) {
            return false;
        }
        MthLevelInst mli = MthLevelInst.m_Instance;
        if (mli.CardIsOnTopOfLeftBoard(_Card)) {
            // Ici on fait la recherche sur le left side
            return (SideContainsInverse(_Card, mli.GetEqtLine().m_LeftSide).Count > 0);
        }

        if (mli.CardIsOnTopOfRightBoard(_Card)) {
            // Ici on fait la recherche sur le right side
            return (SideContainsInverse(_Card, mli.GetEqtLine().m_RightSide).Count > 0);
        }

        return false;
    }

    public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card) {
        m_CardStart = _Card;
        m_CardStart.m_IsPhantom = true;
        m_CardSnapped = null;
    }

    public override void ExecuteDragMove(MouseUtil.Evt _Evt, ref int PriorityFound) {
        // Y-a-t-il une cible pour "accepter" la derniere drop
        Vector2 Pos = _Evt.m_Pos;
        // Search radius is half a card, so the pointer must be close to a card centre.
        MthCardBase mcb = MthLevelInst.m_Instance.FindNearestCardAtPos(Pos, PrefMgr.m_CardSize / 2.0f);
        bool bCardOk = false;
        foreach (MthCardBase mcbTest in RlSnapMgr.m_LCardTarget) {
            // The match must come from the shared target list, which may hold targets added for
            // other rules.
            if (mcbTest == mcb && CardStartFromDeckOrEndOnSameSide(mcbTest)) {
                bCardOk = true;
            }
        }
        if (!bCardOk) {
            return;
        }
        
        if (mcb != null
            &&mcb.GetType () != typeof(MthCardGroupAdd)
            && mcb.IsOppositeValue (RlRuleMgr.m_Inst.m_CardDrag)) {
            m_CardSnapped = mcb;
            m_CardSnapped.m_IsSnapSelected = true;
            RlRuleMgr.m_Inst.SnappedRule = this;
            // On emet un son que une seule fois par frame ou la valeur
            // de SnappedRule change.
            GOMusicMgr.PlayClip2D( "Sons/SndEff_A_SnapDetected_snap", 1.0f);
        }
    }
    
    
    public override void ExecuteSnappingDragMove (MouseUtil.Evt _Evt) {
        Vector2 Pos = _Evt.m_Pos;
        MthCardBase mcb = MthLevelInst.m_Instance.FindNearestCardAtPos (Pos,
                          PrefMgr.m_CardSize / 2.0f);
        if (mcb == m_CardSnapped) {
            // On veut coller la carte drag sur la position la plus proche
            // de x,y et de dest.x, dest.y pondérées par une constante

            Vector2 pTarget = new Vector2 (m_CardSnapped.m_WhereGlobal.x,
                                           m_CardSnapped.m_WhereGlobal.y);


            float oneMinK = Time.deltaTime*10;

            RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x
                = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x  * (1 - oneMinK)
                + pTarget.x * oneMinK;

            RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y
                = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y  * (1 - oneMinK)
                + pTarget.y * oneMinK;

        } else {
            // Assumes a prior snap set m_CardSnapped; it is cleared and the rule dropped when the
            // pointer leaves it.
            m_CardSnapped.m_IsSnapSelected = false;
            RlRuleMgr.m_Inst.SnappedRule = null;
        }
    }

    public override bool ExecuteDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
    {

        m_CardStart.m_IsPhantom = false;
        // A plain drop right on the opposite card also cancels, without needing a snap.
        if (CardCanAcceptDraggedCard(_Card)) {
            MthLevelInst.AddAMove ();
            ShowSolution(_Card);
            return true;
        }
        return false;
    }

  public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
  {
      m_CardStart.m_IsPhantom = false;

      // The move is counted only when the drop is accepted.
      if (CardCanAcceptDraggedCard(_Card)) {
          MthLevelInst.AddAMove ();
          ShowSolution(_Card);
          return true;
      }
      return false;
  }


    bool CardCanAcceptDraggedCard (MthCardBase _CardEnd) {
        return (_CardEnd != null
                && CardStartFromDeckOrEndOnSameSide (_CardEnd) // card d'on on part sur la table et cardEnd
                && _CardEnd.m_Parent.GetType () != typeof (MthCardGroupMult)
                && _CardEnd.IsOppositeValue (RlRuleMgr.m_Inst.m_CardDrag)
               );
    }

    /// <summary>
    /// A deck card may cancel against either side; a table card only on its own side.
    /// </summary>
    bool CardStartFromDeckOrEndOnSameSide(MthCardBase _CardEnd) {
        return MthLevelInst.m_Instance.CardIsOnDeck (m_CardStart) || MthLevelInst.m_Instance.CardsAreOnSameSide (m_CardStart, _CardEnd);
    }

    public void ShowSolution(MthCardBase _Card) {
        ActionSerie AS = new ActionSerie ();
        ActionBlockInput abi = new ActionBlockInput(m_Name);
        // Input is blocked only during the target's removal series; the dragged card goes in a
        // parallel series.
        ActionCardDestroy acd = new ActionCardDestroy(_Card);
        ActionAnimPouf aap
            = new ActionAnimPouf(_Card.GetGlobalPos(), _Card.m_ZoomGlobal, 0.5f);

        AS.AddAction(acd);
        AS.AddAction(abi);
        AS.AddAction(aap);
        StartAction(AS);

        AS = new ActionSerie();
        acd = new ActionCardDestroy(m_CardStart);
        aap = new ActionAnimPouf(m_CardStart.GetGlobalPos(), m_CardStart.m_ZoomGlobal, 0.5f);
        AS.AddAction(acd);
        AS.AddAction(aap);
        StartAction(AS);

        // On pose une carte a 0 dans le board d'equation
        Vector2 posStart = _Card.GetGlobalPos();
        MthCardEltNum mcen0 = new MthCardEltNum(0, RlRuleMgr.GetPreferedCardType());
        // The 0 goes to the target's side, so the side keeps a term when both terms vanish.
        bool bToLeftSide = MthLevelInst.m_Instance.CardIsOnLeftBoard(_Card);
        ActionCardAddToBoard actAdd = new ActionCardAddToBoard(mcen0, posStart,
                bToLeftSide, false);
        StartAction(actAdd);

        StartAction( ActionPlaySound.CreatePlaySoundDefault(
                      "Sons/SndEff_A_XmXTo0"));
    }

}
