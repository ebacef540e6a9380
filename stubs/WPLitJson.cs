// Stand-in for LitJson (WPLitJson): hands on to System.Text.Json, public fields included.
using System.Text.Json;

namespace WPLitJson
{
	public static class JsonMapper
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T ToObject<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, options);
		}

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, options);
		}
	}
}
