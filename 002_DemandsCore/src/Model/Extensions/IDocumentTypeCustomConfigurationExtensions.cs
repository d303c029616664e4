/*
 * Copies property values from a document type configuration onto a custom configuration by
 * reflection, matching public instance properties by name.
 */
using System.Linq;
using System.Reflection;
using Demands.Common.Configurations;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Extensions;

public static class IDocumentTypeCustomConfigurationExtensions
{
    public static void Clone(this IDocumentTypeCustomConfiguration target, DocumentTypeConfiguration source)
    {
        var targetType = target.GetType();

        // Properties come from the source's runtime type, so properties declared on derived
        // configuration types are copied too. Id is excluded, so the target's Id is never
        // overwritten.
        foreach (var prop in source.GetType()
                     .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                     .Where(p => p.CanRead && p.Name != "Id"))
        {
            var targetProperty = targetType.GetProperty(prop.Name, BindingFlags.Public | BindingFlags.Instance);

            // A source property is skipped without error when the target has no public writable
            // property of that name, or when its type can't be assigned to the target property's
            // type.
            if (targetProperty == null || !targetProperty.CanWrite ||
                !targetProperty.PropertyType.IsAssignableFrom(prop.PropertyType)) continue;

            var value = prop.GetValue(source);
            targetProperty.SetValue(target, value);
        }
    }
}
