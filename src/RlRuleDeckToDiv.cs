/*
 * Sets up the shared multiply-or-divide deck rule in its division form, and draws that rule's snap
 * feedback as a division bar between two card rects.
 */
using UnityEngine;
using math_pour_tous;

public class RlRuleDeckToDiv : RlRuleDeckToMultOrDiv
{
	public RlRuleDeckToDiv():base()
	{
		m_Name = "DeckToDiv";
		m_KSide = 1;
		m_IsPositiv = false;
	}

	
	public override void GUIDrawSnap()
	{
		if(IsSnapOnAloneCardOnDeck() == false)
			return;
			
		// Both rects come from m_RSTFound: the bar spans its associated card and the card it snaps
		// to.
		if(m_MultDivResources.CanDrawDivisionBar())
		{
			Rect rectcardStart = m_RSTFound.m_AssociatedCard.GetVisibleCardRect();
			Rect rectcardEnd = m_RSTFound.m_SnapToSee.GetVisibleCardRect();
			
			m_MultDivResources.DrawDivisionBarBetween(rectcardStart, rectcardEnd, m_RSTFound.m_AssociatedCard.m_ZoomGlobal);
			m_Logger.Debug("DrawDivisionBar {0} == {1} == {2}",m_RSTFound,rectcardStart,rectcardEnd);	
		}
	}
}
