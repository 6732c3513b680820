/*
 * Swaps a card out of its parent group for this capsule and copies its geometry; Destroy swaps it
 * back, and drawing is passed to the wrapped card.
 */
using UnityEngine;

public class MthCardCapsule : MthCardBase
{
	public MthCardBase m_Card;
	public MthCardCapsule(MthCardBase _Card)
	{
		// on ecrase la carte dans sa hierarchie
		MthCardGroupBase mcgb=(MthCardGroupBase)(_Card.m_Parent);
		mcgb.ReplaceChild(_Card,this);
		m_Card=_Card;
		CopyGraphicInfo(m_Card);
		
	}
	
	public void Destroy()
	{
		// on remet la carte dans sa hierarchie
		MthCardGroupBase mcgb=(MthCardGroupBase)(m_Card.m_Parent);
		mcgb.ReplaceChild(this,m_Card);
	}
	
	public override void DrawShadow(Vector2 _where, Vector2 _zoom)
	{
		m_Card.DrawShadow(_where,_zoom);
	}
	public override void DrawCardOnly(Vector2 _where, Vector2 _zoom)
	{
		m_Card.DrawCardOnly(_where,_zoom);
	}
	
	public override void DrawCard(Vector2 _where, Vector2 _zoom)
	{
		
		m_Card.DrawCard(_where,_zoom);
	}
}
