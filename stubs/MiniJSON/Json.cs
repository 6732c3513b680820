// Stand-in for MiniJSON, the small outside JSON library the game uses. Parsing is handed on to
// System.Text.Json; the results take MiniJSON's shapes: objects as Dictionary<string,object>,
// arrays as List<object>, whole numbers as long, other numbers as double, bool, string, null.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON {
	public static class Json {
		/// <summary>Parses a JSON text; null when it is not valid JSON.</summary>
		public static object Deserialize(string _Json) {
			if (_Json == null) {
				return null;
			}
			try {
				using (JsonDocument doc = JsonDocument.Parse(_Json)) {
					return Convert(doc.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		static object Convert(JsonElement _Elt) {
			switch (_Elt.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty prop in _Elt.EnumerateObject()) {
					dict[prop.Name] = Convert(prop.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in _Elt.EnumerateArray()) {
					list.Add(Convert(item));
				}
				return list;
			case JsonValueKind.String:
				return _Elt.GetString();
			case JsonValueKind.Number:
				long l;
				if (_Elt.TryGetInt64(out l)) {
					return l;
				}
				return _Elt.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		/// <summary>Writes dictionaries, lists, strings, numbers, bools and null as JSON.</summary>
		public static string Serialize(object _Obj) {
			StringBuilder sb = new StringBuilder();
			Write(sb, _Obj);
			return sb.ToString();
		}

		static void Write(StringBuilder _Sb, object _Obj) {
			if (_Obj == null) {
				_Sb.Append("null");
			} else if (_Obj is string) {
				_Sb.Append(JsonSerializer.Serialize((string)_Obj));
			} else if (_Obj is bool) {
				_Sb.Append((bool)_Obj ? "true" : "false");
			} else if (_Obj is IDictionary) {
				IDictionary dict = (IDictionary)_Obj;
				_Sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict) {
					if (!first) {
						_Sb.Append(',');
					}
					first = false;
					Write(_Sb, entry.Key.ToString());
					_Sb.Append(':');
					Write(_Sb, entry.Value);
				}
				_Sb.Append('}');
			} else if (_Obj is IList) {
				_Sb.Append('[');
				bool first = true;
				foreach (object item in (IList)_Obj) {
					if (!first) {
						_Sb.Append(',');
					}
					first = false;
					Write(_Sb, item);
				}
				_Sb.Append(']');
			} else if (_Obj is float || _Obj is double || _Obj is decimal) {
				_Sb.Append(System.Convert.ToDouble(_Obj).ToString("R", CultureInfo.InvariantCulture));
			} else if (_Obj is char) {
				Write(_Sb, _Obj.ToString());
			} else if (_Obj is System.IConvertible) {
				_Sb.Append(System.Convert.ToString(_Obj, CultureInfo.InvariantCulture));
			} else {
				Write(_Sb, _Obj.ToString());
			}
		}
	}
}
