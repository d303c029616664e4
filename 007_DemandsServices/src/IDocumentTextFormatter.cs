using Demands.Core.Model;

namespace Demands.Services;

/// <summary>
/// Finds the documents that a document's texts link to, and renders those links in a text.
/// </summary>
public interface IDocumentTextFormatter
{
    /// <summary>
    /// The existing documents linked from the given texts, each once.
    /// </summary>
    Task<List<DocumentInfo>> GetLinkedDocuments(IEnumerable<string> sources);

    /// <summary>
    /// Returns the text with the links to the referenced documents rendered; links to the
    /// document itself are left as they are.
    /// </summary>
    string FormatLinkedDocuments(string text, IEnumerable<DocumentInfo> references, Guid documentId);
}
