using UnityEngine;

/// <summary>
/// Shows or hides the card (m_ShowCard).
/// </summary>
public class ActionCardShow: ActionCardBase {
	bool m_Show;

	public ActionCardShow(MthCardBase _Card, bool _Show) : base(_Card) {
		m_Show = _Show;
	}
	public override bool DoAction() {
		m_Card.m_ShowCard = m_Show;
		return false;
	}
}
