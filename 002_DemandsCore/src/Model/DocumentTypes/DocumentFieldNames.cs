/*
 * Field name constants; Approvement equals the text "Approvement" through nameof.
 */
namespace Demands.Core.Model.DocumentTypes;

public static class DocumentFieldNames
{
    public const string Approvement = nameof(Approvement);
}
