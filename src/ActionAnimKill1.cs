using UnityEngine;

/// <summary>
/// A 1 card flying out of its product, Left, Right or Up, 150 units in 0.3 s. The card is moved
/// itself (m_WhereLocal); the caller destroys it afterwards.
/// </summary>
public class ActionAnimKill1: ActionCardBase {
	public enum Direction { Left, Right, Up }

	const float HowLong = 0.3f;
	const float FlyDistance = 150;
	Vector2 m_Move;
	Vector2 m_Start;
	float m_StartTime;

	public ActionAnimKill1(MthCardBase _Card, Direction _Direction) : base(_Card) {
		switch (_Direction) {
		case Direction.Left:
			m_Move = new Vector2(-FlyDistance, 0);
			break;
		case Direction.Right:
			m_Move = new Vector2(FlyDistance, 0);
			break;
		case Direction.Up:
			m_Move = new Vector2(0, -FlyDistance);
			break;
		}
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		m_Start = new Vector2(m_Card.m_WhereLocal.x, m_Card.m_WhereLocal.y);
	}
	public override bool DoAction() {
		float f = MathUtil.AsPercent((Time.time - m_StartTime) / HowLong);
		m_Card.m_WhereLocal.x = m_Start.x + m_Move.x * f;
		m_Card.m_WhereLocal.y = m_Start.y + m_Move.y * f;
		return f < 1;
	}
}
