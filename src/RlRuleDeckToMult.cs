/*
 * Sets up the shared multiply-or-divide deck rule in its multiplication form, and draws a multiply
 * button between two rects of the found snap target once IsSnapOnAloneCardOnDeck holds.
 */
using UnityEngine;
using math_pour_tous;


public class RlRuleDeckToMult : RlRuleDeckToMultOrDiv
{
	public RlRuleDeckToMult():base()
	{
		m_Name = "DeckToMult";
		m_KSide = 0;
		m_IsPositiv = true;
	}
	
	public override void GUIDrawSnap()
	{
		if(IsSnapOnAloneCardOnDeck() == false)
			return;
			
	
		if(m_MultDivResources.CanDrawMultiplyBouton())
		{
			// Order follows screen x of the associated card versus the snapped card: associated at
			// x=100 and snapped at x=300 give start = associated card, end = m_FinalTarget;
			// otherwise the two swap.
			Rect rectcardStart, rectcardEnd;
			
			//cela permet de savoir où doit porter la multplication
			if(m_RSTFound.m_AssociatedCard.GetVisibleCardRect().x < m_RSTFound.m_SnapToSee.GetVisibleCardRect().x)
			{
				rectcardStart = m_RSTFound.m_AssociatedCard.GetVisibleCardRect();
				rectcardEnd = m_RSTFound.m_FinalTarget; 
			}
			else
			{
				rectcardStart = m_RSTFound.m_FinalTarget;
				rectcardEnd = m_RSTFound.m_AssociatedCard.GetVisibleCardRect();
			}

			Rect rectbouton = m_MultDivResources.DrawMultiplyBoutonBetween(rectcardStart, rectcardEnd, m_RSTFound.m_AssociatedCard.m_ZoomGlobal);

			m_Logger.Debug("DrawMultiplyBouton {0} == {1} == {2} == {3}",m_RSTFound,rectcardStart, rectcardEnd,rectbouton);	
		}
	}
	
}
