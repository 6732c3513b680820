/*
 * Factorizes a common factor out of a sum by drag-and-drop. CanExecute searches the sum that holds
 * the dragged card, directly or through a product, for cards of equal value, and registers each
 * one as a snap target. On a snap drop, ExecuteSnappingDragEnd takes the dragged card and the
 * target card out of their terms. It then adds a new product back into that sum: the dragged card
 * times a sum of what was left of both terms. m_ParentAdd and m_IsAbove are set during CanExecute
 * and read at the drop, so the drop depends on the CanExecute call for the same drag.
 */
using UnityEngine;
using System.Collections.Generic;


public class RlRuleFactorize : RlRuleSnapTargetBase 
{
	/// <summary>
	/// Sum found by the last CanExecute; the drop removes terms from it and adds the factored
	/// product to it.
	/// </summary>
	public MthCardGroupAdd m_ParentAdd;
	/// <summary>
	/// Whether the dragged card sits in the positive part of its product, or is a direct term of
	/// the sum; matches inside other products must sit on the same side.
	/// </summary>
	bool m_IsAbove = true;
	public RlRuleFactorize() : base() { m_Name = "Factorize"; }

	/// <summary>
	/// Returns the direct parent if it is a sum, or the grandparent when the card is a factor of a
	/// product inside a sum; any other nesting yields null, and the rule then finds nothing.
	/// </summary>
	MthCardGroupAdd FindParentAdd(MthCardBase _Card) 
	{
		MthCardGroupAdd parentGroup = null;
		if (_Card.m_Parent == null) 
		{
			return null;
		}

		MthCardBase parent = _Card.m_Parent;
		if (parent.GetType()==typeof(MthCardGroupAdd)) 
		{
			parentGroup = (MthCardGroupAdd)parent;
		} 
		else if (parent.GetType()==typeof(MthCardGroupMult) &&
		         parent.m_Parent != null && parent.m_Parent.GetType() == typeof(MthCardGroupAdd)) 
		{
			parentGroup = (MthCardGroupAdd)parent.m_Parent;
		}

		return parentGroup;
	}

	/// <summary>
	/// Expects a non-null parent, which FindParentAdd has already checked; a direct term of a sum
	/// counts as above.
	/// </summary>
	bool CardIsAbove(MthCardBase _Card) 
	{
		MthCardGroupBase parentDirect = (MthCardGroupBase)_Card.m_Parent;
		if (parentDirect.GetType()==typeof(MthCardGroupMult)) 
		{
			return parentDirect.CardIsPositiv(_Card);
		} 
		return true;
	}

	List<MthCardBase> ParentAddContainsSameCard(MthCardBase _Card)
	{
		List<MthCardBase> containing = new List<MthCardBase>();
		m_ParentAdd = FindParentAdd(_Card);
		if (m_ParentAdd == null) 
		{
			return containing;
		}
		m_IsAbove = CardIsAbove(_Card);

		foreach (MthCardGroupBase.EqtGroupElt me in m_ParentAdd.m_LEqtGroupElt)
		{
			MthCardBase child = me.m_Value;
			if (_Card==child) 
			{
				continue;
			}
			// A direct term only matches when the dragged card is itself above, e.g. a positive
			// factor a dragged from a*b matches a lone term a.
			if (m_IsAbove && _Card.IsSameValue(child)) 
			{
				containing.Add(child);
			}
			// The dragged card's own product is skipped, so a factor cannot pair with another
			// factor of the same term.
			if (child.GetType()==typeof(MthCardGroupMult)
			    && _Card.m_Parent!=child) 
			{
			    MthCardGroupMult childMult = (MthCardGroupMult)child;
				foreach (MthCardGroupBase.EqtGroupElt mee in childMult.m_LEqtGroupElt)
				{
					MthCardBase grandchild = mee.m_Value;
					if (_Card==grandchild) 
					{
						continue;
					}
					if (_Card.IsSameValue(grandchild)
					    && m_IsAbove == CardIsAbove(grandchild)) 
					{
						containing.Add(grandchild);
					}
				}
			}
		} //for each child

		return containing;
	}

	public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card) {
		m_CardStart = null;
		StartSnapTarget();
		if (_Card == null) {
			return false;
		}

		List<MthCardBase> cbfound = ParentAddContainsSameCard(_Card);
		if (cbfound.Count > 0) 
		{
		     foreach (MthCardBase found in cbfound) 
		     {
				RegisterSnapTarget(new RlSnapTarget(On(found), this, found, RlSnapTarget.Orientation.Complete));
		     }
		}
		return cbfound.Count > 0;
	}

	public void SetCardPosToNull(MthCardBase _mcb)
	{
		_mcb.m_WhereLocal.x = 0f;
		_mcb.m_WhereLocal.y = 0f;
	}

	public void SetChildPosToNull(MthCardGroupBase _mcgb)
	{
        foreach (MthCardGroupBase.EqtGroupElt mee in _mcgb.m_LEqtGroupElt)
        {
            SetCardPosToNull(mee.m_Value);
        }
      
    }
	
	public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		m_CardStart.m_IsPhantom = false;
		// Example: dragging a from a*b onto a in a*c gives a*(b + c); dragging a lone term a onto
		// a in a*c gives a*(1 + c).
		MthCardGroupMult sources = new MthCardGroupMult();
		SetCardPosToNull(m_CardStart);

		MthCardGroupAdd generoupedSource = new MthCardGroupAdd();
		if (m_CardStart.m_Parent.GetType()==typeof(MthCardGroupMult)) {
			MthCardGroupMult parentSource = (MthCardGroupMult)m_CardStart.m_Parent;
			// The product leaves the sum before losing the card, and positions are zeroed so it
			// lays out fresh inside the new group; it keeps the sign it had in the sum.
			bool sourcePositiv = m_ParentAdd.CardIsPositiv(parentSource);
			m_ParentAdd.RemoveChild(parentSource);
			parentSource.RemoveChild(m_CardStart);
			SetChildPosToNull(parentSource);
			SetCardPosToNull(parentSource);
			generoupedSource.Add(parentSource, sourcePositiv);
		} else {
			bool sourcePositiv = m_ParentAdd.CardIsPositiv(m_CardStart);
			m_ParentAdd.RemoveChild(m_CardStart);
			// A lone term leaves nothing behind, so 1 takes its place in the grouped sum, keeping
			// the term's sign.
			generoupedSource.Add(new MthCardEltNum(1, RlRuleMgr.GetPreferedCardType()), sourcePositiv);
		}

		// The target card itself is dropped; only its remaining factors, or 1, go into the grouped
		// sum.
		if (m_RSTFound.m_AssociatedCard.m_Parent.GetType()==typeof(MthCardGroupMult)) {
			MthCardGroupMult parentTarget = (MthCardGroupMult)m_RSTFound.m_AssociatedCard.m_Parent;
			bool targetPositiv = m_ParentAdd.CardIsPositiv(parentTarget);
			m_ParentAdd.RemoveChild(parentTarget);
			parentTarget.RemoveChild(m_RSTFound.m_AssociatedCard);
			// The new product takes over the target's position in the sum.
			sources.m_WhereLocal.x = parentTarget.m_WhereLocal.x;
			sources.m_WhereLocal.y = parentTarget.m_WhereLocal.y;
			SetChildPosToNull(parentTarget);
			SetCardPosToNull(parentTarget);
			generoupedSource.Add(parentTarget, targetPositiv);
		} else 
		{
			sources.m_WhereLocal.x = m_RSTFound.m_AssociatedCard.m_WhereLocal.x;
			sources.m_WhereLocal.y = m_RSTFound.m_AssociatedCard.m_WhereLocal.y;
			bool targetPositiv = m_ParentAdd.CardIsPositiv(m_RSTFound.m_AssociatedCard);
			m_ParentAdd.RemoveChild(m_RSTFound.m_AssociatedCard);
			generoupedSource.Add(new MthCardEltNum(1, RlRuleMgr.GetPreferedCardType()), targetPositiv);
		}
		// The dragged card becomes the common factor, on the same side of the product it held
		// before.
		sources.Add(m_CardStart, m_IsAbove);
		sources.Add(generoupedSource);

		m_ParentAdd.Add(sources);

		StartAction(new ActionWait(0.02f));

		return true;
	}

}
