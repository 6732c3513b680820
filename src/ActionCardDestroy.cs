using UnityEngine;

/// <summary>
/// Removes the card from its parent group, and so from the equation, on its first DoAction. It
/// needs no StartAction, so it can also be run at once with new ActionCardDestroy(card).DoAction().
/// </summary>
public class ActionCardDestroy: ActionCardBase {
	public ActionCardDestroy(MthCardBase _Card) : base(_Card) {
	}
	public override bool DoAction() {
		m_Card.m_Parent.RemoveChild(m_Card);
		return false;
	}
}
