/*
 * Binds the generic controller-setting action to plain Document.
 */
using Demands.Core.Model.Documents;

namespace Demands.Services.Actions.Documents
{
    public sealed class SetControllersDocumentAction : SetControllersDocumentAction<Document>
    {
    }
}
