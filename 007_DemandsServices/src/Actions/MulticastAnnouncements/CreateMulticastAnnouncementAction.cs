/*
 * Handles creation of a multicast announcement. Executing stores the new document, sets its author
 * from the command's profile, then copies the command's fields onto it through Edit. FillBlank
 * pre-fills a create command from an existing document.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;

namespace Demands.Services.Actions.MulticastAnnouncements;

public class CreateMulticastAnnouncementAction : CreateDocumentAction
{
    protected override async Task ExecuteAsync(CreateDocumentCommand args)
    {
        var document = args.Document;

        Core.Data.API.DocumentStorage.Create(document);

        document.AuthorProfile = args.Profile;

        await Edit(args.Document, args);
    }

    protected override void FillBlank(CreateDocumentCommand command, Document document)
    {
        command.Title = document.Title;
        command.Text = document.Text;
        command.Attachments = document.Attachments;
        command.Deadline = document.Deadline;
        command.InnerChiefApprover = document.GetInnerChiefApprovementSlot().ToDocumentApprover();

        // The cast throws InvalidCastException if the document is not a MulticastAnnouncement.
        var d = (MulticastAnnouncement) document;

        var cfs = new MulticastAnnouncement();
        ((Document) cfs).CustomFields = command.CustomFields;
        cfs.ReceiversOrgUnits = d.ReceiversOrgUnits;
        // A null importance flag on the source document becomes false here.
        cfs.IsImportant = d.IsImportant ?? false;
    }

    protected override async Task Edit(Document document, CreateDocumentCommand args)
    {
        var d = (MulticastAnnouncement) document;
        // The receiver units and importance flag are read back through a temporary announcement
        // built over the command's custom fields. The cast throws InvalidCastException unless
        // CustomFields is a Dictionary<string, object>.
        var cf = new MulticastAnnouncement
        {
            CustomFields = (Dictionary<string, object>) args.CustomFields
        };
        d.ReceiversOrgUnits = cf.ReceiversOrgUnits;
        d.IsImportant = cf.IsImportant;


        document.Title = args.Title;
        document.Text = args.Text;
        await EditAttachments(document, args.Attachments);
        // Only the date part of the deadline is kept, and a null deadline stays null.
        document.Deadline = args.Deadline?.Date;
    }
}
