/*
 * Creates errands like any document, but overrides the implementation editing step with an empty
 * body, so creation sets no implementation there.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Actions.Errands
{
    public class CreateErrandAction : CreateDocumentAction
    {
        protected override void EditImplementation(Document document, EditBaseDocumentCommand args)
        {
        }
    }
}
