/*
 * Holds the document for an approval-list template. The non-generic class fixes its type to
 * Document.
 */
using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

public class ApprovementListTemplate : ApprovementListTemplate<Document>
{
}

public class ApprovementListTemplate<TDocument> : Template, IApprovementListTemplate<TDocument>
    where TDocument : Core.Model.Documents.Document
{
    public TDocument Document { get; set; }

    Document IApprovementListTemplate.Document
    {
        get => Document;
        // This is a cast, so a value that is not a TDocument throws.
        set => Document = (TDocument)value;
    }
}
