/*
 * Extends the generic edit-document draft for multicast announcements with a sendToAll flag, true
 * when the edited copy's receivers come down to the root org unit alone, and then clears the
 * explicit receiver list.
 */
using System.Diagnostics.CodeAnalysis;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Types;

namespace Demands.Application.View.CommandHandlers;

public class
    EditDocumentCommandViewHandler(
        IUserService userService,
        IDocumentService documentService,
        IDocumentTypeProvider documentTypeProvider,
        IOrgUnitService orgUnitService,
        DocumentRequestViewService documentRequestViewService)
    : EditDocumentCommandViewHandler<Document>(userService, documentService, documentTypeProvider,
        documentRequestViewService)
{
    [SuppressMessage("ReSharper.DPA", "DPA0006: Large number of DB calls", MessageId = "count: 7")]
    protected override void FillDraft(EditDocumentCommandViewDTO draft, Core.Model.Commands.Documents.EditDocumentCommand command,
        Document document,
        Document editedCopy)
    {
        base.FillDraft(draft, command, document, editedCopy);

        // Casting editedCopy assumes it is a MulticastAnnouncement whenever the document is one.
        if (document is MulticastAnnouncement)
        {
            var isAllSendTo =
                (((MulticastAnnouncement)editedCopy).ReceiversOrgUnits.SingleWhenOnly() ==
                 orgUnitService.GetRoot());
            // The key is removed before Add because Add throws on an existing key.
            draft.CustomFields.Remove("sendToAll");
            draft.CustomFields.Add("sendToAll", isAllSendTo);
            if (isAllSendTo)
            {
                // When sending to everyone, the receiver list is replaced with an empty list so
                // the form shows no individual units.
                draft.CustomFields["multicastAnnouncementReceivers"] = new List<OrgUnitViewDTO>();
            }
        }
    }
}
