using UnityEngine;

/// <summary>
/// Adds the card, with the sign _Positiv, at the end of a product.
/// </summary>
public class ActionAddToGroup: ActionBase {
	MthCardBase m_Card;
	bool m_Positiv;
	MthCardGroupMult m_Group;

	public ActionAddToGroup(MthCardBase _Card, bool _Positiv, MthCardGroupMult _Group) {
		m_Card = _Card;
		m_Positiv = _Positiv;
		m_Group = _Group;
	}
	public override bool DoAction() {
		m_Group.Add(m_Card, m_Positiv, false);
		return false;
	}
}
