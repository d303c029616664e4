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
/// The concrete pre-rejection action works on the base Document type.
/// </summary>
public sealed class PrerejectDocumentAction : PrerejectDocumentAction<Document>;

/// <summary>
/// Lets a pre-approver reject the pre-approval slot sent to them. Only the slot is rejected: the
/// approver of the approval slot still decides on the document.
/// </summary>
public abstract class PrerejectDocumentAction<TDocument> : DocumentAction<PrerejectDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(PrerejectDocumentCommand args, TDocument document)
    {
        args.PreapprovementSlot.Signature = args.Profile.GetSignature(args.Comment);
        args.PreapprovementSlot.PreapprovementState = PreapprovementState.Rejected;
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        if (!document.State.In(DocumentState.Approving))
            return false;
        if (!context.Permissions.Contains(ProfilePermission.CanProcessDocuments))
            return false;

        return GetSlots(document, profile).Any();
    }

    protected override void Validate(PrerejectDocumentCommand args, TDocument document)
    {
        if (args.PreapprovementSlot == null)
            throw new ValidationException();

        // The sender needs to know why.
        if (args.Comment.IsNullOrWhiteSpace())
            throw new ValidationException("Укажите причину отказа");

        if (!GetSlots(document, args.Profile).Contains(args.PreapprovementSlot))
            throw new ValidationException();

        if (args.ApprovementSlot != args.PreapprovementSlot.ApprovementSlot)
            throw new ValidationException();
    }

    protected override void FillBlank(PrerejectDocumentCommand command, TDocument document)
    {
        command.PreapprovementSlot = GetSlots(document, command.Profile).FirstOrDefault();
        command.ApprovementSlot = command.PreapprovementSlot?.ApprovementSlot;
    }

    /// <summary>
    /// The running pre-approval slots of the profile's appointment, on approval slots now open.
    /// </summary>
    protected virtual IEnumerable<PreapprovementSlot> GetSlots(TDocument document, Profile profile)
    {
        return document.StartedApprovement()
            .SelectMany(x => x.StartedPreapprovement())
            .Where(x => x.Owner == profile.Appointment);
    }
}
