using UnityEngine;

/// <summary>
/// Base of the actions that work on one card, m_Card.
/// </summary>
public class ActionCardBase: ActionBase {
	/// <summary>
	/// Side of the visible part of a card at zoom 1 in layout units: its 128 texture less the
	/// 56 units of shadow margin.
	/// </summary>
	public const float CardSide = 72;

	public MthCardBase m_Card;

	public ActionCardBase() {
	}
	public ActionCardBase(MthCardBase _Card) {
		m_Card = _Card;
	}
	public void SetCard(MthCardBase _Card) {
		m_Card = _Card;
	}

	/// <summary>
	/// Draws _Tex over a layout rect of size _Size centred on _Center, tinted by _Color; the GUI
	/// colour is put back afterwards.
	/// </summary>
	public static void DrawTexAt(Texture2D _Tex, Vector2 _Center, Vector2 _Size, Color _Color) {
		Color prevColor = GUI.color;
		GUI.color = _Color;
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(_Center.x - _Size.x / 2, _Center.y - _Size.y / 2, _Size.x, _Size.y)), _Tex);
		GUI.color = prevColor;
	}
}
