using UnityEngine;

/// <summary>
/// The font handed to the equation's DrawEqt/GetSizeEqt. Text is drawn with GUI.Label, so it
/// measures with the current GUI.skin.
/// </summary>
public class SpriteFont {
	public Vector2 MeasureString(string _Txt) {
		return GUIUtil.MeasureString(_Txt);
	}
}
