namespace Demands.Common;

/// <summary>
/// Turns values into JSON text and back.
/// </summary>
public interface IJsonSerializer
{
    string Serialize(object value);

    T Deserialize<T>(string json);
}
