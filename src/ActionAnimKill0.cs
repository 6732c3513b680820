using UnityEngine;

/// <summary>
/// The removal of a 0 card whose top-left corner is at _Pos with zoom _Zoom: a burst over the card
/// that grows from half to 1.2 times its size and fades out in half a second.
/// </summary>
public class ActionAnimKill0: ActionAnimPouf {
	public ActionAnimKill0(Vector2 _Pos, Vector2 _Zoom)
		: base("Anims/Kill0/kill0", _Pos, _Zoom, 0.5f, Color.white, 0.5f, 1.2f, true) {
	}
}
