using UnityEngine;

/// <summary>
/// The highlight on the x card once the level is solved: a halo pulsing behind the card, from
/// StartAction until EndAction. Before StartAction and after EndAction it does nothing.
/// </summary>
public class ActionAnimX: ActionCardBase {
	static Texture2D m_TexHalo;
	bool m_IsRunning;
	float m_StartTime;

	public override void StartAction() {
		m_StartTime = Time.time;
		m_IsRunning = true;
		if (m_TexHalo == null)
			m_TexHalo = (Texture2D)Resources.Load("Images/Fx/halo2");
	}
	public override bool DoAction() {
		return m_IsRunning;
	}
	public override bool OnGUI() {
		if (!m_IsRunning)
			return false;
		// Between 1.2 and 1.6 times the visible card, one pulse a second.
		float scale = 1.4f + 0.2f * Mathf.Sin((Time.time - m_StartTime) * 2 * Mathf.PI);
		Rect r = m_Card.GetVisibleCardRect();
		DrawTexAt(m_TexHalo, r.center, new Vector2(r.width, r.height) * scale, Color.white);
		return true;
	}
	public override void EndAction() {
		m_IsRunning = false;
	}
}
