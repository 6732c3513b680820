/*
 * Removes a zero-valued number card on a click when it sits in a sum or a product, playing a kill
 * animation at its place. In a product, the whole product is destroyed along with the zero. When
 * the card was the only element on its side of the equation, a hidden zero is added there first
 * and then shown after a respawn animation, so the side does not end up empty.
 */
using UnityEngine;
using System;


public class RlRuleKill0 : RlRuleBase 
{
	public RlRuleKill0() : base() { m_Name = "Kill0"; }

	public override bool AcceptEvt(MouseUtil.Type _Type) 
	{ return _Type == MouseUtil.Type.Clic;
	}

	public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		if (_Card == null) {
			return false;
		}
		if (_Card.GetType() != typeof(MthCardEltNum)) {
			return false;
		}
		MthCardEltNum mce = (MthCardEltNum)_Card;
		if (mce.m_Value != 0) {
			return false;
		}
		MthCardBase parent = _Card.m_Parent;
		if (parent != null) {
			Type parentType = parent.GetType();
			if (parentType == typeof(MthCardGroupAdd) ||
			    parentType == typeof(MthCardGroupMult)) {
				return true;
			}
		}
		return false;
	}//CanExecute

	/// <summary>
	/// Must be asked before any destruction starts: it counts the top-level elements of the board
	/// side holding the card, and a count of one means the kill would leave that side empty.
	/// </summary>
	bool ShouldRespawnZero(MthCardBase _Card)
	{
		MthCardLine EquationLine = MthLevelInst.m_Instance.GetEqtLine();
		if (MthLevelInst.m_Instance.CardIsOnLeftBoard(_Card) 
		    && EquationLine.m_LeftSide.m_LEqtGroupElt.Count == 1) {
			return true;
		}
		if (MthLevelInst.m_Instance.CardIsOnRightBoard(_Card) 
		    && EquationLine.m_RightSide.m_LEqtGroupElt.Count == 1) {
			return true;
		} 
		return false;
	}

	/// <summary>
	/// Starting a drag on the card triggers the same removal as a click.
	/// </summary>
	public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card) {
		DestroyOrRespawn(_Card);
	}

	public override void ExecuteClic(MouseUtil.Evt _Evt, MthCardBase _Card) {
		DestroyOrRespawn(_Card);
	}

	void DestroyOrRespawn(MthCardBase _Card)
	{
		// The move is counted before anything is destroyed.
		MthLevelInst.AddAMove();

		bool respawnZero = ShouldRespawnZero(_Card);

		MthCardBase deadCard = _Card;
		MthCardBase parent = _Card.m_Parent; //Kill0 can't be executed on root card!
		if(parent != null && parent.GetType() == typeof(MthCardGroupMult)) {
			//Kill the mult !
			deadCard = parent;
		}
		
		Vector2 pos;
		pos.x = _Card.m_WhereGlobal.x;
		pos.y = _Card.m_WhereGlobal.y;
		ActionAnimKill0 aak0 = new ActionAnimKill0(pos, PrefMgr.GetCardZoomVector());
		ActionCardDestroy acd = new ActionCardDestroy(deadCard);
		ActionParallel ap = new ActionParallel();
		ap.AddAction(acd);
		ap.AddAction(aak0);

		ActionBase finalAction;

		// The series adds the hidden zero at the killed card's position, runs the destroy and kill
		// animation, then plays the respawn animation and reveals the zero.
		if (respawnZero) {
			MthCardEltNum mceZero = new MthCardEltNum(0, RlRuleMgr.GetPreferedCardType());
			mceZero.m_ShowCard = false;
			bool isOnLeftSide = MthLevelInst.m_Instance.CardIsOnLeftBoard(_Card);
			ActionCardAddToBoard acatbz = new ActionCardAddToBoard(mceZero, pos, isOnLeftSide);
			ActionSerie asz = new ActionSerie();
			asz.AddAction(acatbz);
			asz.AddAction(ap);
			asz.AddAction(new ActionAnimRespawn0(pos, Vector2.one));
			asz.AddAction(new ActionCardShow(mceZero, true));
			finalAction = asz;
		} else {
			finalAction = ap;
		}

		StartAction(finalAction);
	}

}//RlRuleKill0
