using System.Text.Json;

namespace Demands.Common;

/// <summary>
/// <see cref="IJsonSerializer"/> over System.Text.Json; property names are read without regard to case.
/// </summary>
public class TextJsonSerializer : IJsonSerializer
{
    private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);

    public string Serialize(object value) => System.Text.Json.JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), Options);

    public T Deserialize<T>(string json) =>
        string.IsNullOrEmpty(json) ? default : System.Text.Json.JsonSerializer.Deserialize<T>(json, Options);
}
