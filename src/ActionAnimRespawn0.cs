using UnityEngine;

/// <summary>
/// A new 0 card appearing with its top-left corner at _Pos and zoom _Zoom: a glow grows from
/// nothing to the card's size in 0.4 s, after which the caller shows the card.
/// </summary>
public class ActionAnimRespawn0: ActionBase {
	static Texture2D m_Tex;
	const float HowLong = 0.4f;
	Vector2 m_Center;
	Vector2 m_Size;
	float m_StartTime;

	public ActionAnimRespawn0(Vector2 _Pos, Vector2 _Zoom) {
		m_Size = _Zoom * ActionCardBase.CardSide;
		m_Center = _Pos + m_Size * 0.5f;
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		if (m_Tex == null)
			m_Tex = (Texture2D)Resources.Load("Anims/Respawn0/respawn0");
	}
	public override bool DoAction() {
		return Time.time - m_StartTime < HowLong;
	}
	public override bool OnGUI() {
		float f = (Time.time - m_StartTime) / HowLong;
		if (f >= 1)
			return false;
		ActionCardBase.DrawTexAt(m_Tex, m_Center, m_Size * f, Color.white);
		return true;
	}
}
