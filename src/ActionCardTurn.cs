using UnityEngine;

/// <summary>
/// Turns the card over (MthCardBase.Turn) in m_HowLong seconds: it narrows to nothing, turns at
/// half time and widens back. StartAction resets it, so one instance can be run again.
/// </summary>
public class ActionCardTurn: ActionCardBase {
	float m_HowLong;
	float m_StartTime;
	float m_ZoomX;
	bool m_IsTurned;

	public ActionCardTurn(MthCardBase _Card, float _HowLong) : base(_Card) {
		m_HowLong = _HowLong;
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		m_ZoomX = m_Card.m_ZoomLocal.x;
		m_IsTurned = false;
	}
	public override bool DoAction() {
		float ellapsed = Time.time - m_StartTime;
		if (!m_IsTurned && ellapsed >= m_HowLong / 2) {
			m_Card.Turn();
			m_IsTurned = true;
		}
		if (ellapsed >= m_HowLong) {
			m_Card.m_ZoomLocal.x = m_ZoomX;
			return false;
		}
		m_Card.m_ZoomLocal.x = m_ZoomX * Mathf.Abs(1 - 2 * ellapsed / m_HowLong);
		return true;
	}
}
