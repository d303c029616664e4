using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Diff;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;

namespace Demands.Application.View.QueryHandlers;

/// <summary>
/// What an edit changed for a participant: the latest diff snapshot kept for the profile's holders
/// (the document as they saw it before the edit) against the document now. Offered only to those
/// for whom a snapshot was kept; its draft carries the diff, which the details show.
/// </summary>
public class DocumentDiffQueryViewHandler : DocumentQueryViewHandler<DocumentDiffQueryViewDTO>
{
    private readonly ITextDiffService textDiffService;

    public DocumentDiffQueryViewHandler(IDocumentService documentService, IUserService userService, ITextDiffService textDiffService)
        : base(documentService, userService)
    {
        this.textDiffService = textDiffService;
    }

    protected override bool CanExecute(Document document, Profile profile)
    {
        return document.GetDiffSnapshot(profile.GetHolders()) != null;
    }

    protected override void FillDraft(DocumentDiffQueryViewDTO draft, Document document, Profile profile)
    {
        draft.Diff = GetDiff(document, document.GetDiffSnapshot(profile.GetHolders()));
    }

    protected override object Execute(DocumentDiffQueryViewDTO query, Document document)
    {
        return GetDiff(document, document.GetDiffSnapshot(User.Profile.GetHolders()));
    }

    /// <summary>
    /// Attachments are matched by id; one added under the file name of a removed one counts as that
    /// attachment changed, and text files of the kind can be compared.
    /// </summary>
    private DocumentDiffViewDTO GetDiff(Document document, DocumentDiffSnapshot snapshot)
    {
        var diff = new DocumentDiffViewDTO
        {
            Text = textDiffService.Diff(snapshot.Text ?? string.Empty, document.Text ?? string.Empty),
            Deadline = snapshot.Deadline == document.Deadline
                ? Diff.Unchanged(document.Deadline)
                : Diff.Changed(document.Deadline, snapshot.Deadline)
        };

        var removed = snapshot.Attachments.ExceptBy(document.Attachments.Select(x => x.Id), x => x.Id).ToList();
        foreach (var attachment in document.Attachments)
        {
            if (snapshot.Attachments.Any(x => x.Id == attachment.Id))
            {
                diff.Attachments.Add(Diff.Unchanged(attachment.ToViewDTO()));
                continue;
            }

            var original = removed.FirstOrDefault(x => x.FileName == attachment.FileName);
            if (original == null)
            {
                diff.Attachments.Add(Diff.Added(attachment.ToViewDTO()));
                continue;
            }

            removed.Remove(original);
            var changed = Diff.Changed(attachment.ToViewDTO(), original.ToViewDTO());
            changed.CanDownloadDiff = attachment.IsTxt() && original.IsTxt();
            diff.Attachments.Add(changed);
        }

        removed.ForEach(x => diff.Attachments.Add(Diff.Removed(x.ToViewDTO())));
        return diff;
    }
}
