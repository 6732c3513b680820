using System.Collections.Generic;
using System.Text;

/// <summary>
/// String helpers of the card expression parser (MthCardDecoder): "func(a,b,...)" terms.
/// </summary>
public static class StringUtil {
	public static string RemoveAllWhite(string _Str) {
		StringBuilder sb = new StringBuilder();
		foreach (char c in _Str) {
			if (!char.IsWhiteSpace(c)) {
				sb.Append(c);
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// True when _Str reads "func(inside)outside": fills the name before the first '(', the text
	/// up to its matching ')', and the rest. False for a plain value (no bracket, or unmatched).
	/// </summary>
	public static bool FindBracketBloc(ref string _FuncName, ref string _Inside, ref string _Outside, string _Str) {
		int open = _Str.IndexOf('(');
		if (open < 0) {
			return false;
		}
		int depth = 0;
		for (int i = open; i < _Str.Length; i++) {
			if (_Str[i] == '(') {
				depth++;
			} else if (_Str[i] == ')') {
				depth--;
				if (depth == 0) {
					_FuncName = _Str.Substring(0, open);
					_Inside = _Str.Substring(open + 1, i - open - 1);
					_Outside = _Str.Substring(i + 1);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Splits _Inside on its top-level commas; bracketed parts stay whole.
	/// </summary>
	public static List<string> FindParam(string _Inside) {
		List<string> res = new List<string>();
		int depth = 0;
		int start = 0;
		for (int i = 0; i < _Inside.Length; i++) {
			char c = _Inside[i];
			if (c == '(') {
				depth++;
			} else if (c == ')') {
				depth--;
			} else if (c == ',' && depth == 0) {
				res.Add(_Inside.Substring(start, i - start));
				start = i + 1;
			}
		}
		res.Add(_Inside.Substring(start));
		return res;
	}
}
