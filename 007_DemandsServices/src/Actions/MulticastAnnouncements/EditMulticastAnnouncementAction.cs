/*
 * Edits a multicast announcement. FillBlank copies the title, text, attachments, deadline and
 * inner chief approver into the command. It also sets receivers and importance on a
 * MulticastAnnouncement built over the command's CustomFields. Edit builds the same kind of object
 * over the command's CustomFields, reads the two values back onto the document and then updates
 * the common fields.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using System.Threading.Tasks;

namespace Demands.Services.Actions.MulticastAnnouncements
{
    public class EditMulticastAnnouncementAction : EditDocumentAction
    {
        protected override void FillBlank(EditDocumentCommand command, Document document)
        {
            command.Title = document.Title;
            command.Text = document.Text;
            command.Attachments = document.Attachments;
            command.Deadline = document.Deadline;
            command.InnerChiefApprover = document.GetInnerChiefApprovementSlot().ToDocumentApprover();
            // The cast throws InvalidCastException for any document that is not a
            // MulticastAnnouncement.
            var announcement = (MulticastAnnouncement)document;
            var commandCustomFields = new MulticastAnnouncement
            {
                CustomFields = command.CustomFields
            };
            commandCustomFields.ReceiversOrgUnits = announcement.ReceiversOrgUnits;
            // A null importance is written as false.
            commandCustomFields.IsImportant = announcement.IsImportant ?? false;
        }

        protected override async Task Edit(Document document, EditDocumentCommand args)
        {
            var announcement = (MulticastAnnouncement)document;

            var newAnnouncement = new MulticastAnnouncement
            {
                CustomFields = args.CustomFields
            };

            // Receivers and importance come from an announcement built over the command's
            // CustomFields, not from direct command properties.
            announcement.ReceiversOrgUnits = newAnnouncement.ReceiversOrgUnits;
            announcement.IsImportant = newAnnouncement.IsImportant;

            document.Title = args.Title;
            document.Text = args.Text;

            await EditAttachments(document, args.Attachments);
            // The time part of the deadline is dropped; null stays null.
            document.Deadline = args.Deadline?.Date;
        }
    }
}
