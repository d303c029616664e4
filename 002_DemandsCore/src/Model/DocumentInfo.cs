/*
 * Entity with a document's title, number, type and custom fields; the constructor starts
 * CustomFields as an empty dictionary whose values may be null.
 */
using System.Collections.Generic;
using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Model;

public class DocumentInfo : Entity, IReadOnlyDocumentInfo, IHaveCustomFields
{
    public DocumentInfo() => CustomFields = new Dictionary<string, object?>();

    public string? Title { get; set; }
    public DocumentNumber Number { get; set; }
    public DocumentType Type { get; set; }
    public Dictionary<string, object?> CustomFields { get; set; }
}
