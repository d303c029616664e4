/*
 * Lets the employee owning an unsigned empowerment slot finish coordination by signing it.
 * CanExecute refuses Cancelled or Approved documents and otherwise needs an eligible slot.
 * FillBlank proposes the first one and Validate rechecks the chosen slot against GetSlots. Execute
 * signs the slot and publishes its scratch list.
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

public abstract class FinishCoordinationDocumentAction<TDocument> :
    DocumentAction<FinishCoordinationDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(FinishCoordinationDocumentCommand args, TDocument document)
    {
        args.Slot.Signature = args.Profile.GetSignature(args.Comment);
        args.Slot.ScratchList.Publish();
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        // No permission is checked here, unlike the other actions in these files; only the
        // document state and slot ownership gate it.
        if (document.State.In(DocumentState.Cancelled, DocumentState.Approved))
        {
            return false;
        }
        return GetSlots(document, profile).Any();
    }

    protected override void FillBlank(FinishCoordinationDocumentCommand command, TDocument document)
    {
        command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
    }

    protected override void Validate(FinishCoordinationDocumentCommand args, TDocument document)
    {
        if (args.Slot == null)
        {
            throw new ValidationException();
        }
        if (!GetSlots(document, args.Profile).Contains(args.Slot))
        {
            throw new ValidationException();
        }
    }
    
    private IEnumerable<EmpowermentSlot> GetSlots(TDocument document, Profile profile)
    {
        // Ownership is matched by employee, not by appointment, so a slot owned by any appointment
        // of the same employee qualifies.
        return document
            .Empowerment
            .Where(x => !x.IsSigned())
            .Where(x => x.Owner.Employee == profile.Appointment.Employee);
    }
}

public sealed class FinishCoordinationDocumentAction : FinishCoordinationDocumentAction<Document>;
