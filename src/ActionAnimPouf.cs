using UnityEngine;

/// <summary>
/// A puff of smoke over a card whose top-left corner is at _Pos (layout units) and whose zoom is
/// _Zoom: it swells to 1.5 times the card and fades out in _HowLong seconds, tinted by _Color.
/// The other card effects (ActionAnimKill0, ActionAnimRespawn0) are the same effect over the
/// card, with their own picture, sizes and fading.
/// </summary>
public class ActionAnimPouf: ActionBase {
	string m_TexPath;
	Texture2D m_Tex;
	Vector2 m_Center;
	Vector2 m_Size;
	float m_HowLong;
	Color m_Color;
	/// <summary>Size from and to, in card sizes.</summary>
	float m_FromScale;
	float m_ToScale;
	bool m_FadeOut;
	float m_StartTime;

	public ActionAnimPouf(Vector2 _Pos, Vector2 _Zoom, float _HowLong) : this(_Pos, _Zoom, _HowLong, Color.white) {
	}
	public ActionAnimPouf(Vector2 _Pos, Vector2 _Zoom, float _HowLong, Color _Color)
		: this("Anims/Pouf/pouf", _Pos, _Zoom, _HowLong, _Color, 1, 1.5f, true) {
	}
	protected ActionAnimPouf(string _TexPath, Vector2 _Pos, Vector2 _Zoom, float _HowLong, Color _Color,
	                         float _FromScale, float _ToScale, bool _FadeOut) {
		m_TexPath = _TexPath;
		m_Size = _Zoom * ActionCardBase.CardSide;
		m_Center = _Pos + m_Size * 0.5f;
		m_HowLong = _HowLong;
		m_Color = _Color;
		m_FromScale = _FromScale;
		m_ToScale = _ToScale;
		m_FadeOut = _FadeOut;
	}
	public override void StartAction() {
		m_StartTime = Time.time;
		m_Tex = (Texture2D)Resources.Load(m_TexPath);
	}
	public override bool DoAction() {
		return Time.time - m_StartTime < m_HowLong;
	}
	public override bool OnGUI() {
		float f = (Time.time - m_StartTime) / m_HowLong;
		if (f >= 1)
			return false;
		Color col = m_Color;
		if (m_FadeOut)
			col.a = 1 - f;
		ActionCardBase.DrawTexAt(m_Tex, m_Center, m_Size * (m_FromScale + (m_ToScale - m_FromScale) * f), col);
		return true;
	}
}
