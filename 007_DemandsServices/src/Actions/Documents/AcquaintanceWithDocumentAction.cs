/*
 * Closes the generic acquaintance action over the base Document type and adds no behaviour of its
 * own.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public class AcquaintanceWithDocumentAction : AcquaintanceWithDocumentAction<Document>
    {
    }
}
