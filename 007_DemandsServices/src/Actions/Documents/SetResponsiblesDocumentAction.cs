using Demands.Core.Model.Documents;

namespace Demands.Services.Actions.Documents
{
    /// <summary>
    /// Non-generic form of the responsibles action for plain documents.
    /// </summary>
    public sealed class SetResponsiblesDocumentAction : SetResponsiblesDocumentAction<Document>
    {
    }
}
