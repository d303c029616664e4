/*
 * Lets the owner of a running pre-approval slot approve it while the document is on approval.
 * CanExecute needs the Approving state, the CanProcessDocuments permission and such a slot.
 * FillBlank proposes the first slot together with its parent approval slot. Validate requires the
 * slot to be eligible and the command's approval slot to be that parent, and Execute signs the
 * slot and sets it Approved.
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

/// <summary>
/// Closes the generic action over the base Document type, so it applies to any document.
/// </summary>
public sealed class PreapproveDocumentAction : PreapproveDocumentAction<Document>;

/// <summary>
/// Lets a pre-approver approve the pre-approval slot sent to them. The comment goes into the
/// signature; the slot's own comment stays the sender's.
/// </summary>
public abstract class PreapproveDocumentAction<TDocument> : DocumentAction<PreapproveDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(PreapproveDocumentCommand args, TDocument document)
    {
        args.PreapprovementSlot.Signature = args.Profile.GetSignature(args.Comment);
        args.PreapprovementSlot.PreapprovementState = PreapprovementState.Approved;
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        if (!document.State.In(DocumentState.Approving))
            return false;
        if (!context.Permissions.Contains(ProfilePermission.CanProcessDocuments))
            return false;

        return GetSlots(document, profile).Any();
    }

    protected override void Validate(PreapproveDocumentCommand args, TDocument document)
    {
        if (args.PreapprovementSlot == null)
            throw new ValidationException();

        if (!GetSlots(document, args.Profile).Contains(args.PreapprovementSlot))
            throw new ValidationException();

        // Rejects a command whose approval slot was changed or left unset after FillBlank, since
        // it must be the pre-approval slot's own parent.
        if (args.ApprovementSlot != args.PreapprovementSlot.ApprovementSlot)
            throw new ValidationException();
    }

    protected override void FillBlank(PreapproveDocumentCommand command, TDocument document)
    {
        command.PreapprovementSlot = GetSlots(document, command.Profile).FirstOrDefault();
        // With no eligible slot both fields stay null, and Validate then fails on the null
        // pre-approval slot.
        command.ApprovementSlot = command.PreapprovementSlot?.ApprovementSlot;
    }

    /// <summary>
    /// The running pre-approval slots of the profile's appointment, on approval slots now open.
    /// </summary>
    protected virtual IEnumerable<PreapprovementSlot> GetSlots(TDocument document, Profile profile)
    {
        // Ownership is matched by the exact appointment, not by employee.
        return document.StartedApprovement()
            .SelectMany(x => x.StartedPreapprovement())
            .Where(x => x.Owner == profile.Appointment);
    }
}
