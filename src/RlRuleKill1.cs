/*
 * Removes a number card of value 1 from a product on a click, or on a short drag that ends on the
 * same product. CanExecute stores the card in m_Card and records its place in the product in
 * m_IsOnUpperSide and m_IsOnRightSide. ExecuteDragEnd and ExecuteClic read these to pick the card
 * to remove, the animation direction and whether the product shifts. Removing the only positive
 * element of a product is refused with a forbidden animation and sound.
 */
using UnityEngine;
using System;


public class RlRuleKill1 : RlRuleBase
{
	public MthCardBase m_Card;
	/// <summary>
	/// True when the card is positive in its product.
	/// </summary>
	public bool m_IsOnUpperSide = true;
	/// <summary>
	/// Set false when no element of the same sign comes before the card in the product, i.e. it is
	/// the first of its row; stays true if the card is not found.
	/// </summary>
	public bool m_IsOnRightSide = true;

	public RlRuleKill1() : base() { m_Name = "Kill1"; }
	
	public override bool AcceptEvt(MouseUtil.Type _Type) 
	{ return _Type == MouseUtil.Type.Clic; }

	public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		if (_Card == null) {
			return false;
		}
		if (_Card.GetType() != typeof(MthCardEltNum)) {
			return false;
		}
		MthCardEltNum mce = (MthCardEltNum)_Card;
		if (mce.m_Value != 1f) {
			return false;
		}
		m_Card = _Card;
		MthCardBase parent = _Card.m_Parent;
		bool foundPositiv = false;
		bool foundNegativ = false;
		if (parent != null) {
	        Type parentType = parent.GetType();
			if (parentType == typeof(MthCardGroupMult))
             {
				MthCardGroupMult cgmul = (MthCardGroupMult)parent;
				if (cgmul.CardIsPositiv(_Card))
                {
					m_IsOnUpperSide = true;
				} else
                {
					m_IsOnUpperSide = false;
				}
				m_IsOnRightSide = true;
				// Example: for elements [+2, +1], +2 sets foundPositiv, so the 1 at index 1 keeps
				// m_IsOnRightSide true; for [+1, +2] the 1 is met first, so it becomes false.
				for (int i = 0; i < cgmul.Count(); ++i) 
                {
					if (cgmul.m_LEqtGroupElt[i].m_Value==_Card) 
                    {
						if (cgmul.m_LEqtGroupElt[i].m_Positiv && foundPositiv==false) 
                        {
							m_IsOnRightSide = false;
						}
						if (!cgmul.m_LEqtGroupElt[i].m_Positiv && foundNegativ==false)
                        {
							m_IsOnRightSide = false;
						}
						break; //for
					} else 
					if (cgmul.m_LEqtGroupElt[i].m_Positiv) {
						foundPositiv = true;
					} else {
						foundNegativ = true;
					}
				}
				// Any 1 inside a product qualifies; a 1 directly in a sum or at the root does not.
				return true;
			} 
		}
		return false;
	}//CanExecute

	public override bool ExecuteDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card) 
	{
		if (_Card == null) {
			Debug.Log("Card Null in Kill1 DragEnd");
			return false;
		}
		Vector2 delta = _Evt.m_MousePos-_Evt.m_MouseStartPos;
		// A drag of under 200 units on both axes that ends on a sibling of the stored card, or on
		// its product, counts as a click on the stored card rather than on the card dropped on.
		if (Mathf.Abs(delta.x) < 200f && Mathf.Abs(delta.y) < 200f) {
			if (_Card.m_Parent == m_Card.m_Parent || _Card == m_Card.m_Parent) {
				this.ExecuteClic(_Evt, m_Card);
				return true;
			}
		}
		return false;
	}

	public override void ExecuteClic(MouseUtil.Evt _Evt, MthCardBase _Card) {
		// The move is counted even when the removal is then refused.
		MthLevelInst.AddAMove();
		
		MthCardBase parent = _Card.m_Parent;
		if (parent != null && parent.GetType() == typeof(MthCardGroupMult)) {
			MthCardGroupMult parentmul = (MthCardGroupMult) parent;
			// The last positive element of a product cannot be removed.
			if (parentmul.CardIsPositiv(_Card) && parentmul.CountPositiv() == 1) {
				StartAction(new ActionAnimKill1Forbidden(_Card));
				StartAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_WrongSolution_tuer1"));
				return;
			}
		}

		ActionSerie asMain = new ActionSerie();

		Vector2 pos;
		pos.x = _Card.m_WhereGlobal.x;
		pos.y = _Card.m_WhereGlobal.y;
		ActionAnimKill1.Direction direction;
		// A card that follows others of its row slides left; a first-of-row card slides right when
		// positive and up when negative.
		if (m_IsOnRightSide) {
			direction = ActionAnimKill1.Direction.Left;
		} else if (m_IsOnUpperSide) {
			direction = ActionAnimKill1.Direction.Right;
		} else {
			direction = ActionAnimKill1.Direction.Up;
		}
		ActionAnimKill1 aak1 = new ActionAnimKill1(_Card, direction);
		asMain.AddAction(aak1);
		ActionCardDestroy acd = new ActionCardDestroy(_Card);

		MthCardGroupBase gb = (MthCardGroupBase)_Card.m_Parent;
		// When a first-of-row card goes and positives outnumber negatives, the product moves right
		// by the card's width scaled by its global zoom, alongside the destroy. Only half that
		// width is used when positives exceed negatives by exactly one, e.g. 3 positives and 2
		// negatives.
		if (!m_IsOnRightSide
		    && (gb.CountPositiv() > gb.CountNegativ())) 
		{
			float diff = _Card.GetLocalWidth()*_Card.m_ZoomGlobal.x;
			if (gb.CountPositiv()==gb.CountNegativ()+1) 
			{
				diff /= 2f;
			}
			ActionParallel ap = new ActionParallel();
			ap.AddAction(acd);
			Vector2 NewPos = new Vector2(_Card.m_WhereGlobal.x + diff,
			                             _Card.m_WhereGlobal.y);
			ActionCardGoTo acgt = new ActionCardGoTo(gb, NewPos, 1000000f);

			ap.AddAction(acgt); 
			asMain.AddAction(ap);
		} 
		else 
		{
			asMain.AddAction(acd);
		}

		// Input blocking is queued after the animation and the destruction in the series.
		ActionBlockInput abi = new ActionBlockInput(m_Name);
		asMain.AddAction(abi);

		StartAction(asMain);

		// The sound starts as a separate action, outside the series.
		StartAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_Kill1"));
	}



}
