// Stand-in for SimpleJSON (namespace SimpleJSON): a JSON node tree, parsed and written through System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// A node of the tree. As in SimpleJSON, leaf values are kept as strings (written as JSON strings),
	/// and a missing key of an object reads as a placeholder that compares equal to null.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public virtual void Add(JSONNode aItem)
		{
			Add("", aItem);
		}

		public virtual JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public virtual int AsInt
		{
			get { return int.TryParse(Value, out int v) ? v : 0; }
		}

		internal virtual void WriteTo(Utf8JsonWriter writer)
		{
			writer.WriteStringValue(Value);
		}

		public override string ToString()
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					WriteTo(writer);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null && a is JSONLazyCreator) return true;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>Parses an object or array; text with neither (e.g. empty) gives null, malformed JSON throws.</summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON)) return null;
			try
			{
				// JsonDocument rejects any malformed text, and that failure is rethrown below.
				// SimpleJSON's own parser lets much of such text through, keys without quotes for
				// example.
				using (JsonDocument doc = JsonDocument.Parse(aJSON))
				{
					JsonValueKind kind = doc.RootElement.ValueKind;
					if (kind != JsonValueKind.Object && kind != JsonValueKind.Array) return null;
					return FromElement(doc.RootElement);
				}
			}
			catch (JsonException e)
			{
				throw new Exception("JSON Parse: " + e.Message, e);
			}
		}

		static JSONNode FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var obj = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject()) obj.Add(p.Name, FromElement(p.Value));
					return obj;
				case JsonValueKind.Array:
					var arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray()) arr.Add(FromElement(item));
					return arr;
				case JsonValueKind.String:
					return new JSONData(e.GetString());
				default:
					return new JSONData(e.GetRawText());
			}
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_List.Count) return new JSONLazyCreator(this);
				return m_List[aIndex];
			}
			set
			{
				if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value);
				else m_List[aIndex] = value;
			}
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		internal override void WriteTo(Utf8JsonWriter writer)
		{
			writer.WriteStartArray();
			foreach (JSONNode n in m_List) n.WriteTo(writer);
			writer.WriteEndArray();
		}
	}

	public class JSONClass : JSONNode
	{
		readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
		readonly List<string> m_Keys = new List<string>();

		public override JSONNode this[string aKey]
		{
			get
			{
				if (m_Dict.TryGetValue(aKey, out JSONNode n)) return n;
				return new JSONLazyCreator(this, aKey);
			}
			set
			{
				Add(aKey, value);
			}
		}

		public override int Count
		{
			get { return m_Dict.Count; }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			if (string.IsNullOrEmpty(aKey)) aKey = Guid.NewGuid().ToString();
			if (!m_Dict.ContainsKey(aKey)) m_Keys.Add(aKey);
			m_Dict[aKey] = aItem;
		}

		internal override void WriteTo(Utf8JsonWriter writer)
		{
			writer.WriteStartObject();
			foreach (string key in m_Keys)
			{
				writer.WritePropertyName(key);
				m_Dict[key].WriteTo(writer);
			}
			writer.WriteEndObject();
		}
	}

	public class JSONData : JSONNode
	{
		string m_Data;

		public JSONData(string aData)
		{
			m_Data = aData;
		}

		public override string Value
		{
			get { return m_Data; }
			set { m_Data = value; }
		}
	}

	/// <summary>What a missing key or index reads as: equal to null, and AsArray adds an empty array in its place.</summary>
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode m_Node;
		readonly string m_Key;

		/// <summary>
		/// Only AsArray attaches a new node to the parent here. In SimpleJSON, assigning through an
		/// index or key of a missing entry, or calling Add on it, also creates it in its parent;
		/// this stub drops those writes.
		/// </summary>
		public JSONLazyCreator(JSONNode aNode, string aKey = null)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		public override JSONArray AsArray
		{
			get
			{
				var arr = new JSONArray();
				if (m_Node != null)
				{
					if (m_Key == null) m_Node.Add(arr);
					else m_Node.Add(m_Key, arr);
					m_Node = null;
				}
				return arr;
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
