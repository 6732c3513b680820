/// <summary>
/// Small number helpers.
/// </summary>
public static class MathUtil {
	/// <summary>
	/// Clamps a fraction to 0..1.
	/// </summary>
	public static float AsPercent(this float _Value) {
		if (_Value < 0f) {
			return 0f;
		}
		if (_Value > 1f) {
			return 1f;
		}
		return _Value;
	}

	/// <summary>
	/// Clamps _Value to _Min.._Max.
	/// </summary>
	public static int Within(int _Value, int _Min, int _Max) {
		if (_Value < _Min) {
			return _Min;
		}
		if (_Value > _Max) {
			return _Max;
		}
		return _Value;
	}
}
