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

/// <summary>
/// A responsible refuses the delegation handed to them: it is signed with the reason and ends as
/// refused, so the granter can implement the slot or delegate it again.
/// </summary>
public abstract class RefuseToImplementResponsibilityDocumentAction<TDocument> :
    DocumentAction<RefuseToImplementResponsibilityDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(RefuseToImplementResponsibilityDocumentCommand args, TDocument document)
    {
        args.Delegation.RefuseToImplement(args.Profile, args.Comment);
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        if (!context.Permissions.Contains(ProfilePermission.Implementing))
        {
            return false;
        }

        if (!document.State.In(DocumentState.Approving, DocumentState.Implementing))
        {
            return false;
        }

        return GetRefusableDelegations(document, profile).Any();
    }

    protected override void Validate(RefuseToImplementResponsibilityDocumentCommand args, TDocument document)
    {
        if (args.Slot == null)
        {
            throw new ValidationException();
        }

        if (args.Delegation == null)
        {
            throw new ValidationException();
        }

        // The granter needs to know why.
        if (args.Comment.IsNullOrWhiteSpace())
        {
            throw new ValidationException("Укажите причину отказа");
        }

        if (!GetRefusableDelegations(document, args.Profile).Any(x => x == args.Delegation && x.Slot == args.Slot))
        {
            throw new ValidationException();
        }
    }

    protected override List<RefuseToImplementResponsibilityDocumentCommand> CreateBlanks(
        TDocument document,
        Profile profile,
        DocumentCommandDelegation delegation = default)
    {
        return GetRefusableDelegations(document, profile)
            .Select(x =>
                new RefuseToImplementResponsibilityDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    Slot = x.Slot,
                    Delegation = x,
                })
            .ToList();
    }

    /// <summary>
    /// The started, unsigned delegations of started slots assigned to the profile's appointment.
    /// </summary>
    protected virtual IEnumerable<ImplementationDelegation> GetRefusableDelegations(
        TDocument document,
        Profile profile)
    {
        return document.StartedImplementation()
            .SelectMany(x => x.StartedDelegations())
            .Where(d => d.Signature == null)
            .Where(d => d.Signer == profile.Appointment);
    }
}

public sealed class RefuseToImplementResponsibilityDocumentAction : RefuseToImplementResponsibilityDocumentAction<Document>;
