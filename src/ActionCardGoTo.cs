using UnityEngine;

/// <summary>
/// Moves the card's top-left corner (m_WhereLocal) in a straight line to m_Dest at m_Speed layout
/// units a second. Time-based, so it can be driven from FixedUpdate or OnGUI; without StartAction
/// the first DoAction starts it from where the card is.
/// </summary>
public class ActionCardGoTo: ActionCardBase {
	public Vector2 m_Dest;
	public float m_Speed;
	Vector2 m_Start;
	float m_StartTime;
	float m_HowLong;
	bool m_IsStarted;

	public ActionCardGoTo(MthCardBase _Card, Vector2 _Dest, float _Speed) : base(_Card) {
		m_Dest = _Dest;
		m_Speed = _Speed;
	}
	public override void StartAction() {
		m_Start = new Vector2(m_Card.m_WhereLocal.x, m_Card.m_WhereLocal.y);
		m_StartTime = Time.time;
		m_HowLong = Vector2.Distance(m_Start, m_Dest) / m_Speed;
		m_IsStarted = true;
	}
	public override bool DoAction() {
		if (!m_IsStarted)
			StartAction();
		float ellapsed = Time.time - m_StartTime;
		// Compared before dividing, so a zero-length move ends at once.
		Vector2 pos = m_Dest;
		if (ellapsed < m_HowLong)
			pos = m_Start + (m_Dest - m_Start) * (ellapsed / m_HowLong);
		m_Card.m_WhereLocal.x = pos.x;
		m_Card.m_WhereLocal.y = pos.y;
		return ellapsed < m_HowLong;
	}
}
