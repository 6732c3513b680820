using UnityEngine;

/// <summary>
/// A new 0 card appearing with its top-left corner at _Pos and zoom _Zoom: a glow grows from
/// nothing to the card's size in 0.4 s, after which the caller shows the card.
/// </summary>
public class ActionAnimRespawn0: ActionAnimPouf {
	public ActionAnimRespawn0(Vector2 _Pos, Vector2 _Zoom)
		: base("Anims/Respawn0/respawn0", _Pos, _Zoom, 0.4f, Color.white, 0, 1, false) {
	}
}
