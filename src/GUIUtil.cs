using UnityEngine;

/// <summary>
/// Layout helpers. The game is laid out in iPad units (1024 x 768, top-left origin) and scaled to
/// the screen; the text helpers measure and draw with the current GUI.skin label style.
/// </summary>
public static class GUIUtil {
	public static readonly Vector2 IpadScreen = new Vector2(1024, 768);

	/// <summary>
	/// Screen pixels per iPad unit, across.
	/// </summary>
	public static float AdaptScreenWidthFactor() {
		return Screen.width / IpadScreen.x;
	}

	/// <summary>
	/// Screen pixels per iPad unit, down.
	/// </summary>
	public static float AdaptScreenHeightFactor() {
		return Screen.height / IpadScreen.y;
	}

	/// <summary>
	/// Maps a rect from iPad units to screen pixels.
	/// </summary>
	public static Rect AdaptToScreenR(this Rect _R) {
		float wf = AdaptScreenWidthFactor();
		float hf = AdaptScreenHeightFactor();
		return new Rect(_R.x * wf, _R.y * hf, _R.width * wf, _R.height * hf);
	}

	/// <summary>
	/// Maps a point from screen pixels to iPad units. The origin is kept: a bottom-left point (as
	/// Input.mousePosition) stays bottom-left.
	/// </summary>
	public static Vector2 AdaptScreenToIpad(Vector2 _ScreenPos) {
		return new Vector2(_ScreenPos.x / AdaptScreenWidthFactor(), _ScreenPos.y / AdaptScreenHeightFactor());
	}

	public static Vector2 MeasureString(string _Txt) {
		return GUI.skin.label.CalcSize(new GUIContent(_Txt));
	}

	/// <summary>
	/// Draws the text centred across the screen with its top at _Y (pixels). Returns the bottom
	/// right corner of the drawn text, so .y is the bottom.
	/// </summary>
	public static Vector2 DrawTextXCentered(float _Y, string _Txt) {
		Vector2 size = MeasureString(_Txt);
		Rect r = new Rect((Screen.width - size.x) / 2, _Y, size.x, size.y);
		GUI.Label(r, _Txt);
		return new Vector2(r.xMax, r.yMax);
	}

	/// <summary>
	/// Draws the text centred on the screen.
	/// </summary>
	public static void DrawTextCentered(string _Txt) {
		Vector2 size = MeasureString(_Txt);
		GUI.Label(new Rect((Screen.width - size.x) / 2, (Screen.height - size.y) / 2, size.x, size.y), _Txt);
	}

	/// <summary>
	/// Draws the text in the bottom right corner, 10 pixels in from the edges.
	/// </summary>
	public static void DrawTextBottomRight(string _Txt) {
		Vector2 size = MeasureString(_Txt);
		GUI.Label(new Rect(Screen.width - size.x - 10, Screen.height - size.y - 10, size.x, size.y), _Txt);
	}

	/// <summary>
	/// Turns a GUIElement screen rect (bottom-left origin) into a GUI-space tap rect (top-left
	/// origin), extended down by half its height over the caption drawn below the button.
	/// </summary>
	public static Rect ExpandRectAtBottom(Rect _R) {
		return new Rect(_R.x, Screen.height - _R.y - _R.height, _R.width, _R.height * 1.5f);
	}
}
