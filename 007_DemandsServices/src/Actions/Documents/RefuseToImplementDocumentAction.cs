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
/// The implementor refuses the task: the slot is signed with the reason and ends as refused, and
/// any delegation on it ends with it, as when the task is done.
/// </summary>
public abstract class RefuseToImplementDocumentAction<TDocument> :
    DocumentAction<RefuseToImplementDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(RefuseToImplementDocumentCommand args, TDocument document)
    {
        var implementationSlot = args.Slot;
        implementationSlot.Signature = args.Profile.GetSignature(args.Comment);
        implementationSlot.ImplementationState = ImplementationState.Refused;
        implementationSlot.EndDelegationImplementation();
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

        return GetRefusableSlots(document, profile).Any();
    }

    protected override void Validate(RefuseToImplementDocumentCommand args, TDocument document)
    {
        if (args.Slot == null)
        {
            throw new ValidationException();
        }

        // The author needs to know why.
        if (args.Comment.IsNullOrWhiteSpace())
        {
            throw new ValidationException("Укажите причину отказа");
        }

        if (!GetRefusableSlots(document, args.Profile).Contains(args.Slot))
        {
            throw new ValidationException();
        }
    }

    protected override List<RefuseToImplementDocumentCommand> CreateBlanks(
        TDocument document,
        Profile profile,
        DocumentCommandDelegation delegation = default)
    {
        return GetRefusableSlots(document, profile)
            .Distinct()
            .Select(slot =>
                new RefuseToImplementDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    Slot = slot,
                }).ToList();
    }

    /// <summary>
    /// The started slots the profile's appointment implements.
    /// </summary>
    protected virtual List<ImplementationSlot> GetRefusableSlots(TDocument document, Profile profile)
    {
        return document.StartedImplementation()
            .Where(x => x.GetImplementors().Contains(profile.Appointment))
            .ToList();
    }
}

public sealed class RefuseToImplementDocumentAction : RefuseToImplementDocumentAction<Document>;
