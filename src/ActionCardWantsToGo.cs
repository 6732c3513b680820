using UnityEngine;

/// <summary>
/// In a guided deck move, slides the card the player must drag again up to m_Dest and keeps it
/// there. The slide starts on the first DoAction; EndAction puts the card back where it was.
/// </summary>
public class ActionCardWantsToGo: ActionCardBase {
	Vector2 m_Dest;
	Vector2 m_Start;
	/// <summary>
	/// Negative until the first DoAction, so EndAction moves nothing when the card never moved.
	/// </summary>
	float m_StartTime = -1;
	const float HowLong = 0.3f;

	public ActionCardWantsToGo(MthCardBase _Card, Vector2 _Dest) : base(_Card) {
		m_Dest = _Dest;
	}
	public override void StartAction() {
		m_Start = new Vector2(m_Card.m_WhereLocal.x, m_Card.m_WhereLocal.y);
		m_StartTime = -1;
	}
	public override bool DoAction() {
		if (m_StartTime < 0)
			m_StartTime = Time.time;
		Vector2 pos = m_Start + (m_Dest - m_Start) * MathUtil.AsPercent((Time.time - m_StartTime) / HowLong);
		m_Card.m_WhereLocal.x = pos.x;
		m_Card.m_WhereLocal.y = pos.y;
		return true;
	}
	public override void EndAction() {
		if (m_StartTime < 0)
			return;
		m_Card.m_WhereLocal.x = m_Start.x;
		m_Card.m_WhereLocal.y = m_Start.y;
		m_StartTime = -1;
	}
}
