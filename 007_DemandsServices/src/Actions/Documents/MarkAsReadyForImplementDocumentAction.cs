/*
 * Lets the signer of an implementation delegation that lacks AllowImplement mark it ready for
 * implementation. CanExecute needs the Implementing permission, an Approving or Implementing
 * document and at least one markable delegation. CreateBlanks builds one command per such
 * delegation, paired with its slot, and Validate requires that pair to still be markable. Execute
 * implements the delegation and records it, with its unready child delegations, in
 * RemovedDelegations.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

public abstract class MarkAsReadyForImplementDocumentAction<TDocument> :
    DocumentAction<MarkAsReadyForImplementDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(MarkAsReadyForImplementDocumentCommand args, TDocument document)
    {
        var delegation = args.Delegation;
        delegation.Implement(args.Profile, args.Comment);
        // The marked delegation is recorded first. Its children are read after Implement has run,
        // so the IsReadyForImplement filter sees the state Implement left them in.
        args.RemovedDelegations.Add(delegation);
            
        // Делегации, преобразованные в неявное подписание при передаче делегации.
        delegation.GetAllChildrenDelegations()
            .Where(x => !x.IsReadyForImplement())
            .ForEach(args.RemovedDelegations.Add);
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        if (!context.Permissions.Contains(ProfilePermission.Implementing))
        {
            return false;
        }
        // New and Working name Draft and Approving elsewhere (DocumentState); work is done while
        // the document is on implementation, or on approval when implementation may run early.
        if (!document.State.In(DocumentState.Approving, DocumentState.Implementing))
        {
            return false;
        }
        return GetMarkableDelegations(document, profile).Any();
    }

    protected override void Validate(MarkAsReadyForImplementDocumentCommand args, TDocument document)
    {
        if (args.Slot == null)
        {
            throw new ValidationException();
        }
        if (args.Delegation == null)
        {
            throw new ValidationException();
        }
        // Checking the pair rather than each value alone rejects a markable delegation sent with a
        // slot other than its own.
        if (!GetMarkableDelegations(document, args.Profile).Any(x => x == args.Delegation && x.Slot == args.Slot))
        {
            throw new ValidationException();
        }
    }

    protected override List<MarkAsReadyForImplementDocumentCommand> CreateBlanks(
        TDocument document,
        Profile profile,
        DocumentCommandDelegation delegation = default)
    {
        return GetMarkableDelegations(document, profile)
            .Select(x =>
                new MarkAsReadyForImplementDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    Slot = x.Slot,
                    Delegation = x,
                })
            .ToList();
    }
    
    protected virtual IEnumerable<ImplementationDelegation> GetMarkableDelegations(
        TDocument document,
        Profile profile)
    {
        // Only started delegations on started implementation slots count. Each must be unready,
        // lack AllowImplement and be signed to the profile's appointment, so a delegation already
        // ready drops out and cannot be marked twice.
        return document.StartedImplementation()
            .SelectMany(x => x.StartedDelegations())
            .Where(d => !d.AllowImplement)
            .Where(d => !d.IsReadyForImplement())
            .Where(d => d.Signer == profile.Appointment);
    }
}

public sealed class MarkAsReadyForImplementDocumentAction : MarkAsReadyForImplementDocumentAction<Document>;
