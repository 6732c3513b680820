using UnityEngine;

/// <summary>
/// Button tests on the mouse ("Fire1"). Rects are in GUI space (screen pixels, top-left origin);
/// GUIElements are hit-tested with Input.mousePosition. Down and Up are true only in the frame of
/// the press or release, TestButton while the button is held inside.
/// </summary>
public static class MouseFinger {
	public static bool TestButtonDown(Rect _R) {
		return Input.GetButtonDown("Fire1") && _R.Contains(GUIMousePos());
	}
	public static bool TestButtonDown(GUIElement _Elt) {
		return Input.GetButtonDown("Fire1") && _Elt.HitTest(Input.mousePosition);
	}
	public static bool TestButtonUp(Rect _R) {
		return Input.GetButtonUp("Fire1") && _R.Contains(GUIMousePos());
	}
	public static bool TestButtonUp(GUIElement _Elt) {
		return Input.GetButtonUp("Fire1") && _Elt.HitTest(Input.mousePosition);
	}
	public static bool TestButton(Rect _R) {
		return Input.GetButton("Fire1") && _R.Contains(GUIMousePos());
	}

	/// <summary>
	/// The mouse in screen pixels with a top-left origin.
	/// </summary>
	private static Vector2 GUIMousePos() {
		Vector3 p = Input.mousePosition;
		return new Vector2(p.x, Screen.height - p.y);
	}
}
