using UnityEngine;

/// <summary>
/// Warns that the card may not be removed: a forbidden sign blinks three times over it in 0.6 s.
/// </summary>
public class ActionAnimKill1Forbidden: ActionCardBase {
	static Texture2D m_Tex;
	const float HowLong = 0.6f;
	float m_StartTime;

	public ActionAnimKill1Forbidden(MthCardBase _Card) : base(_Card) {
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		if (m_Tex == null)
			m_Tex = (Texture2D)Resources.Load("Anims/Kill1Forbidden/forbidden");
	}
	public override bool DoAction() {
		return Time.time - m_StartTime < HowLong;
	}
	public override bool OnGUI() {
		float ellapsed = Time.time - m_StartTime;
		if (ellapsed >= HowLong)
			return false;
		// On for the first half of each 0.2 s blink.
		if (ellapsed % 0.2f < 0.1f) {
			Rect r = m_Card.GetVisibleCardRect();
			DrawTexAt(m_Tex, r.center, new Vector2(r.width, r.height), Color.white);
		}
		return true;
	}
}
