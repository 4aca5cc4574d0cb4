using System.Text;

namespace utils
{
	/// <summary>
	/// A string, number or bool. Numbers and bools keep their source text and are written unquoted.
	/// </summary>
	public class JSONData : JSONNode
	{
		private readonly string _value;
		private readonly bool _isString;

		public JSONData(string value, bool isString)
		{
			_value = value;
			_isString = isString;
		}

		public override string Value { get { return _value; } }

		internal override void Write(StringBuilder sb)
		{
			if (_value == null)
			{
				sb.Append("null");
			}
			else if (_isString)
			{
				Quote(sb, _value);
			}
			else
			{
				sb.Append(_value);
			}
		}

		internal static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (var c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			sb.Append('"');
		}
	}
}
