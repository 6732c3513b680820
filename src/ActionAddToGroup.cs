using UnityEngine;

/// <summary>
/// Puts the card, with the sign _Positiv, in the place of the "Gauffre" placeholder that the
/// product holds at any depth (the slot the hand brought the card to). Several targets of one term
/// share its placeholder: once it is filled, the others do nothing.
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
		FillGauffre(m_Group);
		return false;
	}

	bool FillGauffre(MthCardGroupBase _Group) {
		foreach (MthCardGroupBase.EqtGroupElt ege in _Group.m_LEqtGroupElt) {
			MthCardEltStr str = ege.m_Value as MthCardEltStr;
			if (str != null && str.m_StrValue == "Gauffre") {
				ege.m_Positiv = m_Positiv;
				_Group.ReplaceChild(ege.m_Value, m_Card);
				return true;
			}
			MthCardGroupBase group = ege.m_Value as MthCardGroupBase;
			if (group != null && FillGauffre(group)) {
				return true;
			}
		}
		return false;
	}
}
