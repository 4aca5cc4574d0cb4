using System.Collections.Generic;
using System.Text;

namespace utils
{
	/// <summary>
	/// A JSON object; keys keep their insertion order and adding an existing key replaces its value.
	/// </summary>
	public class JSONClass : JSONNode
	{
		private readonly OrderedDictionary<string, JSONNode> _items = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode ret;
				return key != null && _items.TryGetValue(key, out ret) ? ret : null;
			}
		}

		public override int Count { get { return _items.Count; } }

		public override void Add(string key, JSONNode item)
		{
			_items[key] = item;
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			var first = true;
			foreach (var pair in _items)
			{
				if (!first)
				{
					sb.Append(',');
				}
				first = false;
				JSONData.Quote(sb, pair.Key);
				sb.Append(':');
				Write(sb, pair.Value);
			}
			sb.Append('}');
		}
	}
}
