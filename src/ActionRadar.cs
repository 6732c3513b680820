using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The radar hint: a ring spreads from the centre (the x card) over 2 s while the cards that are
/// not the way to it (the blocks) are veiled.
/// </summary>
public class ActionRadar: ActionBase {
	static Texture2D m_TexRadar;
	static Texture2D m_TexBlock;
	const float HowLong = 2;
	/// <summary>
	/// Diameter of the ring when it ends, in layout units.
	/// </summary>
	const float Reach = 800;
	Vector2 m_Center;
	List<Rect> m_LBlock = new List<Rect>();
	float m_StartTime;

	public void SetCenter(Vector2 _Center) {
		m_Center = _Center;
	}
	public void SetLBlock(List<Rect> _LBlock) {
		m_LBlock = _LBlock;
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		if (m_TexRadar == null) {
			m_TexRadar = (Texture2D)Resources.Load("Anims/Radar/radar");
			m_TexBlock = (Texture2D)Resources.Load("Anims/Radar/block");
		}
	}
	public override bool DoAction() {
		return Time.time - m_StartTime < HowLong;
	}
	public override bool OnGUI() {
		float f = (Time.time - m_StartTime) / HowLong;
		if (f >= 1)
			return false;
		Color col = new Color(1, 1, 1, 1 - f);
		ActionCardBase.DrawTexAt(m_TexRadar, m_Center, new Vector2(Reach, Reach) * f, col);
		Color prevColor = GUI.color;
		GUI.color = col;
		foreach (Rect r in m_LBlock)
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(r), m_TexBlock);
		GUI.color = prevColor;
		return true;
	}
}
