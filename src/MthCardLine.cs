using UnityEngine;

/// <summary>
/// The equation: the left side and the right side, each a sum. The line is the root of the card
/// tree (level 1), its sides are level 2 and the cards on a board level 3.
/// </summary>
public class MthCardLine: MthCardBase {
	public MthCardGroupAdd m_LeftSide;
	public MthCardGroupAdd m_RightSide;

	public override MthCardBase Clone() {
		MthCardLine res = new MthCardLine();
		res.CopyGraphicInfo(this);
		res.m_LeftSide = (MthCardGroupAdd)m_LeftSide.Clone();
		res.m_RightSide = (MthCardGroupAdd)m_RightSide.Clone();
		return res;
	}

	public override void ComputeParenthood(MthCardBase _Parent) {
		base.ComputeParenthood(_Parent);
		m_LeftSide.ComputeParenthood(this);
		m_RightSide.ComputeParenthood(this);
	}

	public override void SetPhantom(bool _b) {
		m_LeftSide.SetPhantom(_b);
		m_RightSide.SetPhantom(_b);
	}

	// prints "left = right" (debug)
	public override void DrawEqt(Vector2 _Where, SpriteFont _Font, Color _Col, float _Depth) {
		Vector2 v = _Where;
		m_LeftSide.DrawEqt(v, _Font, _Col, _Depth);
		v.x += m_LeftSide.GetSizeEqt(_Font).x;
		GUI.Label(new Rect(v.x, v.y, 50, 50), " = ");
		v.x += _Font.MeasureString(" = ").x;
		m_RightSide.DrawEqt(v, _Font, _Col, _Depth);
	}
}
