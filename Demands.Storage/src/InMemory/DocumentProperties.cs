using System.Collections;
using System.Reflection;
using Demands.Core.Data.DTO;

namespace Demands.Storage.InMemory;

/// <summary>
/// Compares documents property by property. Id, History (kept by the storage from the history
/// items) and UpdateDate (set by the storage on each save) are not document data here.
/// </summary>
internal static class DocumentProperties
{
    private static readonly PropertyInfo[] Properties = typeof(DocumentDataDTO).GetProperties()
        .Where(x => x.GetSetMethod(true) != null)
        .Where(x => x.Name is not (nameof(DocumentDataDTO.Id) or nameof(DocumentDataDTO.History) or nameof(DocumentDataDTO.UpdateDate)))
        .ToArray();

    /// <summary>
    /// Structural equality: same runtime types and equal values all the way down, collections
    /// element by element.
    /// </summary>
    public static bool Same(object left, object right)
    {
        if (ReferenceEquals(left, right))
        {
            return true;
        }

        if (left == null || right == null || left.GetType() != right.GetType())
        {
            return false;
        }

        if (DeepCopy.IsImmutable(left.GetType()))
        {
            return left.Equals(right);
        }

        if (left is IDictionary leftDictionary)
        {
            var rightDictionary = (IDictionary)right;
            return leftDictionary.Count == rightDictionary.Count &&
                   leftDictionary.Keys.Cast<object>().All(x => rightDictionary.Contains(x) && Same(leftDictionary[x], rightDictionary[x]));
        }

        if (left is IEnumerable leftItems)
        {
            var leftList = leftItems.Cast<object>().ToList();
            var rightList = ((IEnumerable)right).Cast<object>().ToList();
            return leftList.Count == rightList.Count && leftList.Zip(rightList).All(x => Same(x.First, x.Second));
        }

        for (var type = left.GetType(); type != null; type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!Same(field.GetValue(left), field.GetValue(right)))
                {
                    return false;
                }
            }
        }

        return true;
    }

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
