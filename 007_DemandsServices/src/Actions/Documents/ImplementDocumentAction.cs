/*
 * Marks implementation slots as completed by the profile that implements them. CanExecute needs
 * the Implementing permission, an Approving or Implementing document and an implementable slot.
 * CreateBlanks builds one command per implementable slot instead of proposing only the first, and
 * Validate rechecks the chosen slot. Execute signs the slot, sets it Completed and ends its
 * delegated implementation.
 */
using System;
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

public abstract class ImplementDocumentAction<TDocument> :
    DocumentAction<ImplementDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(ImplementDocumentCommand args, TDocument document)
    {
        var implementationSlot = args.Slot;
        implementationSlot.Signature = args.Profile.GetSignature(args.Comment);
        implementationSlot.ImplementationState = ImplementationState.Completed;
        implementationSlot.EndDelegationImplementation();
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

        return GetImplementableSlots(document, profile).Any();
    }

    protected override void Validate(ImplementDocumentCommand args, TDocument document)
    {
        if (args.Slot == null)
        {
            throw new ValidationException();
        }

        if (!GetImplementableSlots(document, args.Profile).Contains(args.Slot))
        {
            throw new ValidationException();
        }
    }

    protected override List<ImplementDocumentCommand> CreateBlanks(
        TDocument document,
        Profile profile,
        DocumentCommandDelegation delegation = default)
    {
        // Distinct keeps a slot that appears more than once from producing two commands; each
        // command carries the delegation passed in, or default when none is given.
        return GetImplementableSlots(document, profile)
            .Distinct()
            .Select(slot =>
                new ImplementDocumentCommand
                {
                    Document = document,
                    Profile = profile,
                    CommandDelegation = delegation,
                    Slot = slot,
                }).ToList();
    }

    protected virtual List<ImplementationSlot> GetImplementableSlots(TDocument document, Profile profile)
    {
        // A slot without a Task accepts only the profile's current appointment. A slot with a Task
        // accepts any appointment of the profile's employee, so the same employee acting under
        // another appointment can still complete it.
        return document.StartedImplementation().Where(x => x.Task == null
            ? x.GetImplementors().Contains(profile.Appointment)
            : x.GetImplementors().ContainsAny(profile.Employee.Appointments)).ToList();
    }
}

public sealed class ImplementDocumentAction : ImplementDocumentAction<Document>;
