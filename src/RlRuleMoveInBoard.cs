/*
 * Drag rule that moves a card within the board side it started on. It accepts a card at level
 * three on the left or right board and marks it as a phantom during the drag. At the drop it moves
 * the card to the cursor only if the cursor is still on that side.
 */
using System;
using UnityEngine;

public class RlRuleMoveInBoard : RlRuleBase
{
	public RlRuleMoveInBoard()
	{
		this.m_Name = "MoveInBoard";
	}
	
	public override bool AcceptEvt(MouseUtil.Type _Type)
	{
		return(_Type == MouseUtil.Type.DragStart);
	}
	
	public MthCardBase m_CardStart;
	bool m_IsOnLeftBoard;
	
	public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		if(_Card == null)
		{
			return(false);
		}

		MthLevelInst mli = MthLevelInst.m_Instance;
		// CountLevel of 3 limits the rule to cards at that one depth; the side is remembered for
		// ExecuteDragEnd.
		if(mli.CardIsOnLeftBoard(_Card) && (_Card.CountLevel() == 3))
		{
			m_IsOnLeftBoard = true;
			return(true);
		}
		if(mli.CardIsOnRightBoard(_Card) && (_Card.CountLevel() == 3))
		{
			m_IsOnLeftBoard = false;
			return(true);
		}
		
		return(false);
	}
	
	public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		m_CardStart = _Card;
		m_CardStart.m_IsPhantom = true;
	}
	
	public override void ExecuteDragMove(MouseUtil.Evt _Evt, ref int PriorityFound)
	{
		
	}
	
	public override bool ExecuteDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		Vector2 MousePosition = _Evt.m_Pos;
		
		// The phantom flag is cleared before the side check, so a refused drop still restores the
		// card.
		m_CardStart.m_IsPhantom = false;
		if (m_IsOnLeftBoard)
        {
		    if (!MthLevelInst.m_Instance.m_Board.IsInBoardLeft (MousePosition))
                return false;
		}
		else
		{
		    if (!MthLevelInst.m_Instance.m_Board.IsInBoardRight(MousePosition))
		        return false;
		}
		
        m_CardStart.MoveToCoordinates(MousePosition);
		DebugMgr.RecordLastMovedCardPosition (m_CardStart);

		StartAction(new ActionWait(0.02f));
		StartAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_M_MoveInBoard"));

		return(true);
	}

}
