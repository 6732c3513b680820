using UnityEngine;

/// <summary>
/// The removal of a 0 card whose top-left corner is at _Pos with zoom _Zoom: a burst over the card
/// that grows from half to 1.2 times its size and fades out in half a second.
/// </summary>
public class ActionAnimKill0: ActionBase {
	static Texture2D m_Tex;
	const float HowLong = 0.5f;
	Vector2 m_Center;
	Vector2 m_Size;
	float m_StartTime;

	public ActionAnimKill0(Vector2 _Pos, Vector2 _Zoom) {
		m_Size = _Zoom * ActionCardBase.CardSide;
		m_Center = _Pos + m_Size * 0.5f;
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		if (m_Tex == null)
			m_Tex = (Texture2D)Resources.Load("Anims/Kill0/kill0");
	}
	public override bool DoAction() {
		return Time.time - m_StartTime < HowLong;
	}
	public override bool OnGUI() {
		float f = (Time.time - m_StartTime) / HowLong;
		if (f >= 1)
			return false;
		ActionCardBase.DrawTexAt(m_Tex, m_Center, m_Size * (0.5f + 0.7f * f), new Color(1, 1, 1, 1 - f));
		return true;
	}
}
