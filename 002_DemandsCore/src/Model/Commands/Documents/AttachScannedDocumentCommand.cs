/*
 * Carries one scanned attachment for the target document.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands.Documents
{
    public class AttachScannedDocumentCommand : DocumentCommand
    {
        public Attachment ScannedDocument { get; set; }
    }
}
