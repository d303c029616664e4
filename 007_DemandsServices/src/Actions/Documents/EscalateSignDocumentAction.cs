/*
 * Specializes the generic escalate-sign action for Document, adding no members.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Services.Actions.Documents;

public sealed class EscalateSignDocumentAction : EscalateSignDocumentAction<Document>
{
}
