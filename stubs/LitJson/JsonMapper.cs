// Stand-in for LitJson's JsonMapper: objects to and from JSON text by their public fields and
// properties, handed to Newtonsoft.Json.
using Newtonsoft.Json;

namespace LitJson
{
	public static class JsonMapper
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		public static T ToObject<T>(string aJson)
		{
			return JsonConvert.DeserializeObject<T>(aJson, settings);
		}

		public static string ToJson(object aObject)
		{
			return JsonConvert.SerializeObject(aObject, settings);
		}
	}
}
