// Stand-in for LitJson (not served by the registry): JsonMapper hands the work to System.Text.Json,
// public fields included.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
    public static class JsonMapper
    {
        private static JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString,
        };

        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }
}
