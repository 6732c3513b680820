using UnityEngine;

/// <summary>
/// Draws a card that is in no equation (a clone) while bringing its top-left corner to m_Pos and
/// its zoom to m_Zoom over m_HowLong seconds, both in layout units, from where the card stands at
/// StartAction. The card keeps its last state, so a following ActionDrawCard goes on from there.
/// </summary>
public class ActionDrawCard: ActionCardBase {
	Vector2 m_Pos;
	Vector2 m_Zoom;
	float m_HowLong;
	Vector2 m_StartPos;
	Vector2 m_StartZoom;
	float m_StartTime;

	public ActionDrawCard(MthCardBase _Card, Vector2 _Pos, Vector2 _Zoom, float _HowLong) : base(_Card) {
		m_Pos = _Pos;
		m_Zoom = _Zoom;
		m_HowLong = _HowLong;
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		m_StartPos = m_Card.GetGlobalPos();
		m_StartZoom = m_Card.m_ZoomGlobal;
	}
	/// <summary>
	/// Sets the card at fraction _F of the way, locally and globally, since it is drawn at the
	/// origin with zoom 1.
	/// </summary>
	void Place(float _F) {
		Vector2 pos = m_StartPos + (m_Pos - m_StartPos) * _F;
		m_Card.m_WhereLocal.x = m_Card.m_WhereGlobal.x = pos.x;
		m_Card.m_WhereLocal.y = m_Card.m_WhereGlobal.y = pos.y;
		m_Card.m_ZoomLocal = m_Card.m_ZoomGlobal = m_StartZoom + (m_Zoom - m_StartZoom) * _F;
	}
	public override bool DoAction() {
		if (Time.time - m_StartTime < m_HowLong)
			return true;
		Place(1);
		return false;
	}
	public override bool OnGUI() {
		float ellapsed = Time.time - m_StartTime;
		if (ellapsed >= m_HowLong) {
			Place(1);
			return false;
		}
		Place(ellapsed / m_HowLong);
		m_Card.DrawCard(Vector2.zero, Vector2.one);
		return true;
	}
}
