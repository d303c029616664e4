/*
 * Fills a new multicast announcement blank from a prototype. It copies the title, text and custom
 * fields, and keeps the deadline only if it falls after today. Unlike the errand variant, it
 * copies no attachments.
 */
using Demands.Common;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

public class GetPrototypeBlankMulticastAnnouncementQueryViewHandler : GetPrototypeBlankDocumentQueryViewHandler<MulticastAnnouncement>
{
    protected override void FillDocumentBlank(MulticastAnnouncement blank, MulticastAnnouncement prototype, Profile profile)
    {
        blank.Title = prototype.Title;
        blank.Text = prototype.Text;
        // With today as the 10th, a prototype deadline on the 12th is kept. A deadline on the 10th
        // or earlier, or a missing one, becomes null.
        blank.Deadline = prototype.Deadline > SystemTime.Today
            ? prototype.Deadline
            : null;

        // Assigns the prototype's custom fields value directly rather than building a new one.
        blank.CustomFields = prototype.CustomFields;
    }

    public GetPrototypeBlankMulticastAnnouncementQueryViewHandler(
        IDocumentService documentService,
        IUserService userService,
        DocumentRequestViewService documentRequestViewService)
        : base(documentService, userService, documentRequestViewService)
    {
    }
}
