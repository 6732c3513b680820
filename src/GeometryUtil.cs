using UnityEngine;

public static class GeometryUtil {
	/// <summary>
	/// True when _P lies inside _R grown by _Margin on each side.
	/// </summary>
	public static bool RectContainsPnt(Rect _R, Vector2 _P, float _Margin) {
		return _P.x >= _R.xMin - _Margin && _P.x <= _R.xMax + _Margin
			&& _P.y >= _R.yMin - _Margin && _P.y <= _R.yMax + _Margin;
	}
}
