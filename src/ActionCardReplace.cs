using UnityEngine;

/// <summary>
/// Puts m_NewCard in the place of the card in its parent group, at the same position.
/// </summary>
public class ActionCardReplace: ActionCardBase {
	MthCardBase m_NewCard;

	public ActionCardReplace(MthCardBase _OldCard, MthCardBase _NewCard) : base(_OldCard) {
		m_NewCard = _NewCard;
	}
	public override bool DoAction() {
		m_NewCard.m_WhereLocal.x = m_Card.m_WhereLocal.x;
		m_NewCard.m_WhereLocal.y = m_Card.m_WhereLocal.y;
		m_Card.m_Parent.ReplaceChild(m_Card, m_NewCard);
		return false;
	}
}
