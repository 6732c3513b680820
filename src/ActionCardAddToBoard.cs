using UnityEngine;

/// <summary>
/// Adds the card, top-left corner at _Pos, as a positive term of the left or right side of the
/// current equation line.
/// </summary>
public class ActionCardAddToBoard: ActionCardBase {
	Vector2 m_Pos;
	bool m_OnLeftSide;
	/// <summary>
	/// Passed on to MthCardGroupBase.Add: the card goes first in the side instead of last.
	/// </summary>
	bool m_AddFirst;

	public ActionCardAddToBoard(MthCardBase _Card, Vector2 _Pos, bool _OnLeftSide, bool _AddFirst = false) : base(_Card) {
		m_Pos = _Pos;
		m_OnLeftSide = _OnLeftSide;
		m_AddFirst = _AddFirst;
	}
	public override bool DoAction() {
		MthCardLine line = MthLevelInst.m_Instance.GetEqtLine();
		m_Card.m_WhereLocal.x = m_Pos.x;
		m_Card.m_WhereLocal.y = m_Pos.y;
		(m_OnLeftSide ? line.m_LeftSide : line.m_RightSide).Add(m_Card, true, m_AddFirst);
		return false;
	}
}
