/*
 * Fills a new errand blank from a prototype errand. It copies the title, text and attachments, and
 * carries the deadline over only while it is still ahead.
 */
using Demands.Common;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.QueryHandlers;

public class GetPrototypeBlankErrandQueryViewHandler : GetPrototypeBlankDocumentQueryViewHandler<Errand>
{
    protected override void FillDocumentBlank(Errand blank, Errand prototype, Profile profile)
    {
        blank.Title = prototype.Title;
        blank.Text = prototype.Text;
        blank.Attachments = prototype.Attachments;
        // Only a deadline later than today is kept. If today is the 10th, a deadline on the 11th
        // is copied, while one on the 10th, an earlier date or none at all leaves the blank with
        // no deadline.
        blank.Deadline = prototype.Deadline > SystemTime.Today
            ? prototype.Deadline
            : null;
    }

    public GetPrototypeBlankErrandQueryViewHandler(
        IDocumentService documentService,
        IUserService userService,
        DocumentRequestViewService documentRequestViewService)
        : base(documentService, userService, documentRequestViewService)
    {
    }
}
