// Stand-in for the Unity engine (not rebuilt): JsonUtility, public fields mapped by System.Text.Json.
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);

        public static object FromJson(string json, System.Type type) => JsonSerializer.Deserialize(json, type, Options);
    }
}
