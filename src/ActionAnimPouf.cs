using UnityEngine;

/// <summary>
/// A puff of smoke over a card whose top-left corner is at _Pos (layout units) and whose zoom is
/// _Zoom: it swells to 1.5 times the card and fades out in _HowLong seconds, tinted by _Color.
/// </summary>
public class ActionAnimPouf: ActionBase {
	static Texture2D m_Tex;
	Vector2 m_Center;
	Vector2 m_Size;
	float m_HowLong;
	Color m_Color;
	float m_StartTime;

	public ActionAnimPouf(Vector2 _Pos, Vector2 _Zoom, float _HowLong) : this(_Pos, _Zoom, _HowLong, Color.white) {
	}
	public ActionAnimPouf(Vector2 _Pos, Vector2 _Zoom, float _HowLong, Color _Color) {
		m_Size = _Zoom * ActionCardBase.CardSide;
		m_Center = _Pos + m_Size * 0.5f;
		m_HowLong = _HowLong;
		m_Color = _Color;
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		if (m_Tex == null)
			m_Tex = (Texture2D)Resources.Load("Anims/Pouf/pouf");
	}
	public override bool DoAction() {
		return Time.time - m_StartTime < m_HowLong;
	}
	public override bool OnGUI() {
		float f = (Time.time - m_StartTime) / m_HowLong;
		if (f >= 1)
			return false;
		Color col = m_Color;
		col.a = 1 - f;
		ActionCardBase.DrawTexAt(m_Tex, m_Center, m_Size * (1 + f / 2), col);
		return true;
	}
}
