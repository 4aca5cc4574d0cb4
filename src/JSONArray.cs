using System.Collections.Generic;
using System.Text;

namespace utils
{
	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> _items = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < _items.Count ? _items[index] : null; }
		}

		public override int Count { get { return _items.Count; } }

		public override void Add(JSONNode item)
		{
			_items.Add(item);
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < _items.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				Write(sb, _items[i]);
			}
			sb.Append(']');
		}
	}
}
