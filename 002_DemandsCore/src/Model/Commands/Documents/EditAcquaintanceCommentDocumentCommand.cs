/*
 * Carries an acquaintance slot and a comment text, on top of the base command data.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    public class EditAcquaintanceCommentDocumentCommand : DocumentCommand
    {
        public AcquaintanceSlot Slot { get; set; }

        public string Comment { get; set; }
    }
}
