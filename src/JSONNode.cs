using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace utils
{
	/// <summary>
	/// A parsed JSON value. A missing key or index reads as null; the Get helpers return their default for a
	/// missing key or a value of the wrong type.
	/// </summary>
	public abstract class JSONNode
	{
		public virtual JSONNode this[string key] { get { return null; } }

		public virtual JSONNode this[int index] { get { return null; } }

		public virtual int Count { get { return 0; } }

		/// <summary>
		/// The text of a string, number or bool; empty for objects and arrays.
		/// </summary>
		public virtual string Value { get { return ""; } }

		public JSONArray AsArray { get { return this as JSONArray; } }

		public int AsInt { get { return ToInt(this, 0); } }

		public static JSONNode Parse(string text)
		{
			return JSON.Parse(text);
		}

		public virtual void Add(JSONNode item)
		{
		}

		public virtual void Add(string key, JSONNode item)
		{
		}

		public void Add(string key, int value)
		{
			Add(key, new JSONData(value.ToString(CultureInfo.InvariantCulture), false));
		}

		public void Add(string key, long value)
		{
			Add(key, new JSONData(value.ToString(CultureInfo.InvariantCulture), false));
		}

		public void Add(string key, float value)
		{
			Add(key, new JSONData(value.ToString("R", CultureInfo.InvariantCulture), false));
		}

		public void Add(string key, bool value)
		{
			Add(key, new JSONData(value ? "true" : "false", false));
		}

		public void Add(string key, string value)
		{
			Add(key, new JSONData(value, true));
		}

		public void Add(string key, int[] value)
		{
			var ar = new JSONArray();
			foreach (var v in value)
			{
				ar.Add(new JSONData(v.ToString(CultureInfo.InvariantCulture), false));
			}
			Add(key, ar);
		}

		public void Add<T>(string key, List<T> list, Func<T, JSONNode> toJson)
		{
			var ar = new JSONArray();
			foreach (var item in list)
			{
				ar.Add(toJson(item));
			}
			Add(key, ar);
		}

		public string GetKey(string key, string def = "")
		{
			var leaf = this[key] as JSONData;
			return leaf != null && leaf.Value != null ? leaf.Value : def;
		}

		public int GetInt(string key, int def = 0)
		{
			return ToInt(this[key] as JSONData, def);
		}

		public long GetLong(string key, long def = 0)
		{
			long ret;
			var leaf = this[key] as JSONData;
			return leaf != null && long.TryParse(leaf.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out ret) ? ret : def;
		}

		public float GetFloat(string key, float def = 0)
		{
			float ret;
			var leaf = this[key] as JSONData;
			return leaf != null && float.TryParse(leaf.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out ret) ? ret : def;
		}

		public bool GetBool(string key, bool def = false)
		{
			bool ret;
			var leaf = this[key] as JSONData;
			return leaf != null && bool.TryParse(leaf.Value, out ret) ? ret : def;
		}

		/// <summary>
		/// Reads an enum saved by member name (as ToString() writes it).
		/// </summary>
		public T GetEnum<T>(string key, T def) where T : struct
		{
			T ret;
			var leaf = this[key] as JSONData;
			return leaf != null && Enum.TryParse(leaf.Value, out ret) ? ret : def;
		}

		/// <summary>
		/// The array's own length when the key holds one (ParamsStorage passes the values' length on
		/// to the rewards); count copies of def when it is missing. A non-number element reads as def.
		/// </summary>
		public int[] GetIntArray(string key, int def, int count)
		{
			var ar = GetArray(key);
			var ret = new int[ar.Count > 0 ? ar.Count : count];
			for (int i = 0; i < ret.Length; i++)
			{
				ret[i] = ToInt(ar[i], def);
			}
			return ret;
		}

		/// <summary>
		/// An empty array when the key is missing or not an array.
		/// </summary>
		public JSONArray GetArray(string key)
		{
			return this[key] as JSONArray ?? new JSONArray();
		}

		public List<T> GetList<T>(string key, Func<JSONNode, T> fromJson)
		{
			var ret = new List<T>();
			var ar = GetArray(key);
			for (int i = 0; i < ar.Count; i++)
			{
				ret.Add(fromJson(ar[i]));
			}
			return ret;
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal abstract void Write(StringBuilder sb);

		internal static void Write(StringBuilder sb, JSONNode node)
		{
			if (node == null)
			{
				sb.Append("null");
			}
			else
			{
				node.Write(sb);
			}
		}

		private static int ToInt(JSONNode node, int def)
		{
			int ret;
			return node is JSONData && int.TryParse(node.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out ret) ? ret : def;
		}
	}
}
