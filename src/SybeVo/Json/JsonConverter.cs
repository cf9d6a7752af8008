using Newtonsoft.Json;

namespace SybeVo.Json
{
    /// <summary>
    /// JSON for the save and the data tables, handed on to Newtonsoft.Json.
    /// </summary>
    public static class JsonConverter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T[] DeserializeClasses<T>(string json)
        {
            return JsonConvert.DeserializeObject<T[]>(json);
        }
    }
}
