using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.Infrastructure.Search.Extensions;
using Demands.Services;
using Demands.Services.Search;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

/// <summary>
/// The per-user statuses of a document (on sign, in work, on edit...): each is a token of one
/// holder, so a status token of a query is matched for the holders the query is made for (see
/// <see cref="SearchEngine"/>).
/// </summary>
public class DocumentUserStatusComponentDefinition(TokenDefinitionProvider tokenDefinitions, DocumentMiscService documentMiscService) : DocumentComponentDefinition(tokenDefinitions)
{
    public static readonly TokenDefinition HolderStatus = new("HolderStatus", "Статус документа у владельца");

    /// <summary>
    /// The id of the token that says the holder has the status in the document.
    /// </summary>
    public static long TokenId(Guid holder, long status) => TokenIds.Of(Key(holder, status));

    private static string Key(Guid holder, long status) => $"{holder}:{status}";

    public override void Build(IComponentDefinitionBuilder<DocumentDetails, Document> builder)
    {
        builder
            .Get(x => x.Document!)
            .Tokens(t =>
            [
                t.Token(HolderStatus).Values(x => GetStatuses(x).Distinct()).String(x => Key(x.Holder, (long)x.Status)),
            ])
            .Build(this);
    }

    /// <summary>
    /// The author's statuses go to his profile and appointment, a slot's to the appointments of its
    /// members (its owner and delegates); the delegated and controlled lists to the holders
    /// DocumentMiscService gives besides the control seats' owners.
    /// </summary>
    private IEnumerable<(Guid Holder, DocumentUserStatus Status)> GetStatuses(Document document)
    {
        if (document.State == DocumentState.Removed)
        {
            yield break;
        }

        if (document.AuthorProfile is { } author)
        {
            var status = document.State switch
            {
                DocumentState.Draft => DocumentUserStatus.Drafts,
                DocumentState.Editing => DocumentUserStatus.OnEdit,
                _ => DocumentUserStatus.Sent
            };
            yield return (author.Id, status);
            yield return (author.Appointment.Id, status);
        }

        foreach (var slot in document.Approvement.Where(x => x.Owner != null))
        {
            if (slot.ApprovementState == ApprovementState.Started)
                foreach (var member in slot.GetMembers().Where(x => x != null))
                    yield return (member.Id, DocumentUserStatus.OnSign);
            else if (slot.ApprovementState is ApprovementState.Approved or ApprovementState.Refused or ApprovementState.Rejected)
                yield return (slot.Owner!.Id, DocumentUserStatus.Signed);
        }

        foreach (var slot in document.StartedAcquaintance().Where(x => x.Owner != null))
        {
            yield return (slot.Owner!.Id, DocumentUserStatus.OnAcquaintance);
        }

        foreach (var slot in document.Implementation.Where(x => x.Owner != null))
        {
            switch (slot.ImplementationState)
            {
                case ImplementationState.Started:
                    yield return (slot.Owner!.Id, DocumentUserStatus.InWork);
                    break;
                case ImplementationState.Pending:
                    yield return (slot.Owner!.Id, DocumentUserStatus.InWorkUnassigned);
                    break;
                case ImplementationState.Implemented:
                    yield return (slot.Owner!.Id, DocumentUserStatus.Implemented);
                    break;
            }

            // A responsibility in work is its delegate's as a started slot is its owner's; its
            // granter has delegated the work while it waits or is in work.
            foreach (var delegation in slot.Delegations.Where(x => x.ImplementationState.In(ImplementationState.Pending, ImplementationState.Started)))
            {
                if (delegation.IsAssignedToAppointment() && delegation.ImplementationState == ImplementationState.Started)
                    yield return (delegation.Signer!.Id, DocumentUserStatus.InWork);
                yield return (delegation.Granter.Id, DocumentUserStatus.InWorkDelegated);
            }
        }

        foreach (var holder in documentMiscService.GetOnSignDelegatedListHolders(document))
        {
            yield return (holder.Id, DocumentUserStatus.OnSignDelegated);
        }

        foreach (var holder in documentMiscService.GetCompletedImplementationSlotsUnderControl(document).SelectMany(x => x.holders)
                     .Concat(documentMiscService.GetCompletedImplementationDelegationsUnderControl(document).SelectMany(x => x.holders)))
        {
            yield return (holder, DocumentUserStatus.ImplementationControlFinished);
        }

        foreach (var seat in document.ImplementationControl.Where(x => x.Owner != null))
        {
            yield return (seat.Owner.Id, DocumentUserStatus.OnImplementationControl);
        }

        foreach (var holder in documentMiscService.GetUnderControlHolders(document))
        {
            yield return (holder, DocumentUserStatus.OnImplementationControl);
        }
    }
}
