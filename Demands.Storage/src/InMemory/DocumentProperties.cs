using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Demands.Core.Data.DTO;

namespace Demands.Storage.InMemory;

/// <summary>
/// Compares documents property by property. Id, History (kept by the storage from the history
/// items) and UpdateDate (set by the storage on each save) are not document data here.
/// </summary>
internal static class DocumentProperties
{
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        ReferenceHandler = ReferenceHandler.IgnoreCycles,
        MaxDepth = 256
    };

    private static readonly PropertyInfo[] Properties = typeof(DocumentDataDTO).GetProperties()
        .Where(x => x.GetSetMethod(true) != null)
        .Where(x => x.Name is not (nameof(DocumentDataDTO.Id) or nameof(DocumentDataDTO.History) or nameof(DocumentDataDTO.UpdateDate)))
        .ToArray();

    public static bool Same(object left, object right) =>
        JsonSerializer.Serialize(left, JsonOptions) == JsonSerializer.Serialize(right, JsonOptions);

    /// <summary>
    /// Properties whose values differ between the two documents.
    /// </summary>
    public static List<PropertyInfo> Changed(DocumentDataDTO from, DocumentDataDTO to) =>
        Properties.Where(x => !Same(x.GetValue(from), x.GetValue(to))).ToList();

    /// <summary>
    /// Writes a copy of each given property of the source into the target.
    /// </summary>
    public static void Copy(IEnumerable<PropertyInfo> properties, DocumentDataDTO source, DocumentDataDTO target)
    {
        foreach (var property in properties)
        {
            property.SetValue(target, DeepCopy.Of(property.GetValue(source)));
        }
    }
}
