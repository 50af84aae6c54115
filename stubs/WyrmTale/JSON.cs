// Stand-in for WyrmTale's JSON class: a JSON object as a dictionary of fields (objects as JSON,
// arrays as object[]), with typed getters. Reading and writing the text is handed to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WyrmTale
{
	public class JSON
	{
		public Dictionary<string, object> fields = new Dictionary<string, object>();

		// the object as JSON text; setting it parses the text into the fields
		public string serialized
		{
			get { return JsonConvert.SerializeObject(plain(this)); }
			set {
				JsonTextReader reader = new JsonTextReader(new StringReader(value));
				reader.DateParseHandling = DateParseHandling.None;
				fields = ((JSON)read(JToken.ReadFrom(reader))).fields;
			}
		}

		// the field as text (a number in its JSON form, an object as JSON text); "" when missing or null
		public string ToString(string aKey)
		{
			object found;
			if (!fields.TryGetValue(aKey, out found) || found == null)
				return "";
			if (found is JSON)
				return ((JSON)found).serialized;
			return Convert.ToString(found, CultureInfo.InvariantCulture);
		}

		// 0 when missing or null
		public int ToInt(string aKey)
		{
			object found;
			if (!fields.TryGetValue(aKey, out found) || found == null)
				return 0;
			return Convert.ToInt32(found, CultureInfo.InvariantCulture);
		}

		// the field's object; an empty one when the field is missing or not an object
		public JSON ToJSON(string aKey)
		{
			object found;
			fields.TryGetValue(aKey, out found);
			return found as JSON ?? new JSON();
		}

		// the field's array; empty when missing or not an array
		public T[] ToArray<T>(string aKey)
		{
			object found;
			fields.TryGetValue(aKey, out found);
			object[] items = found as object[] ?? new object[0];
			T[] result = new T[items.Length];
			for (int i = 0; i < items.Length; i++)
				result[i] = items[i] is T ? (T)items[i] : (T)Convert.ChangeType(items[i], typeof(T), CultureInfo.InvariantCulture);
			return result;
		}

		private static object read(JToken aToken)
		{
			if (aToken is JObject) {
				JSON json = new JSON();
				foreach (JProperty property in ((JObject)aToken).Properties())
					json.fields[property.Name] = read(property.Value);
				return json;
			}
			if (aToken is JArray) {
				JArray array = (JArray)aToken;
				object[] items = new object[array.Count];
				for (int i = 0; i < items.Length; i++)
					items[i] = read(array[i]);
				return items;
			}
			return ((JValue)aToken).Value;
		}

		private static object plain(object aValue)
		{
			if (aValue is JSON) {
				Dictionary<string, object> result = new Dictionary<string, object>();
				foreach (KeyValuePair<string, object> field in ((JSON)aValue).fields)
					result[field.Key] = plain(field.Value);
				return result;
			}
			if (aValue is object[])
				return Array.ConvertAll((object[])aValue, plain);
			return aValue;
		}
	}
}
