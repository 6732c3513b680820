using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A drop target of a snapping rule: the rect where the dragged card may be dropped, the equation
/// card it acts on, and where the card finally lands. The rule registers it itself.
/// </summary>
public class RlSnapTarget {
	public enum Orientation {
		Complete,
		Left,
		Right,
		Under
	}

	// the target itself: an undrawn card whose local and global rects are the target rect
	public MthCardBase m_SnapToSee;
	public MthCardBase m_AssociatedCard;
	// preview clone of the dragged card, set by the rule
	public MthCardBase m_MirrorCard;
	public bool m_IsActive = true;
	public bool m_IsGauffre;
	public Orientation m_Orientation;
	public Rect m_FinalTarget;

	public RlSnapTarget(Rect _Where, RlRuleSnapTargetBase _Rule, MthCardBase _AssociatedCard, Orientation _Orientation) {
		m_SnapToSee = new MthCardBase();
		m_SnapToSee.m_WhereLocal = _Where;
		m_SnapToSee.m_WhereGlobal = _Where;
		// no shadow margin, so its visible rect is the target rect too
		m_SnapToSee.m_DecalCardX = 0;
		m_SnapToSee.m_DecalCardY = 0;
		m_AssociatedCard = _AssociatedCard;
		m_Orientation = _Orientation;
		m_FinalTarget = _Where;
	}

	public void SetFinalTarget(Rect _R) {
		m_FinalTarget = _R;
	}

	public static void CopyList(ref List<RlSnapTarget> _Dst, List<RlSnapTarget> _Src) {
		_Dst.Clear();
		foreach (RlSnapTarget rst in _Src) {
			_Dst.Add(rst);
		}
	}
}
