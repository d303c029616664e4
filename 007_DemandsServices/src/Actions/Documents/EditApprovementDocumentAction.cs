/*
 * Exposes the approvement-editing action for documents of any type.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    /// <summary>
    /// Closes the generic action over the base Document type.
    /// </summary>
    public sealed class EditApprovementDocumentAction : EditApprovementDocumentAction<Document>
    {
    }
}
