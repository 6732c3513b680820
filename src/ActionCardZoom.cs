using UnityEngine;

/// <summary>
/// Brings the card's m_ZoomLocal from its value at StartAction to m_Zoom over m_HowLong seconds;
/// the 4-argument form also moves its top-left corner (m_WhereLocal) to m_Pos.
/// </summary>
public class ActionCardZoom: ActionCardBase {
	Vector2 m_Zoom;
	Vector2 m_Pos;
	bool m_DoMove;
	float m_HowLong;
	Vector2 m_StartZoom;
	Vector2 m_StartPos;
	float m_StartTime;

	public ActionCardZoom(MthCardBase _Card, Vector2 _Zoom, float _HowLong) : base(_Card) {
		m_Zoom = _Zoom;
		m_HowLong = _HowLong;
	}
	public ActionCardZoom(MthCardBase _Card, Vector2 _Pos, Vector2 _Zoom, float _HowLong) : this(_Card, _Zoom, _HowLong) {
		m_Pos = _Pos;
		m_DoMove = true;
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		m_StartZoom = m_Card.m_ZoomLocal;
		m_StartPos = new Vector2(m_Card.m_WhereLocal.x, m_Card.m_WhereLocal.y);
	}
	public override bool DoAction() {
		float ellapsed = Time.time - m_StartTime;
		float f = 1;
		if (ellapsed < m_HowLong)
			f = ellapsed / m_HowLong;
		m_Card.m_ZoomLocal = m_StartZoom + (m_Zoom - m_StartZoom) * f;
		if (m_DoMove) {
			m_Card.m_WhereLocal.x = m_StartPos.x + (m_Pos.x - m_StartPos.x) * f;
			m_Card.m_WhereLocal.y = m_StartPos.y + (m_Pos.y - m_StartPos.y) * f;
		}
		return ellapsed < m_HowLong;
	}
}
