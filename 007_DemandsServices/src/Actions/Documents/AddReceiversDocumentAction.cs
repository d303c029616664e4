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
/// The author, or a receiver the document has reached, adds receivers to a document on approval:
/// each gets a receiver approvement slot of its own, which the start of approvement starts with
/// the other receivers (all at once, whatever their order), and an implementation slot bound to
/// it, as an edit's receivers do.
/// </summary>
public abstract class AddReceiversDocumentAction<TDocument> :
    DocumentAction<AddReceiversDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(AddReceiversDocumentCommand args, TDocument document)
    {
        var order = document.GetReceiverApprovementSlots().Max(x => (int?)x.Order) ?? 1;
        args.Receivers.ForEach(x => args.NewApprovementSlots.Add(document.AddReceiverApprovementSlot(x, order)));
        args.NewApprovementSlots.ForEach(x => document.AddImplementationSlot(x));
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        if (!context.Permissions.Contains(ProfilePermission.AddReceiversDemand))
        {
            return false;
        }
        if (document.State != DocumentState.OnApprovement)
        {
            return false;
        }
        return profile.Appointment == document.AuthorProfile.Appointment
               || document.StartedApprovement().Any(x => x.Purpose == ApprovementPurpose.ReceiverApproving && x.GetApprover() == profile.Appointment);
    }

    protected override void Validate(AddReceiversDocumentCommand args, TDocument document)
    {
        if (!args.Receivers.Any())
        {
            throw new ValidationException("Укажите получателей");
        }
        var receivers = document.GetReceiverApprovementSlots().Select(x => x.Owner).ToList();
        if (args.Receivers.Any(receivers.Contains) || args.Receivers.Distinct().Count() != args.Receivers.Count)
        {
            throw new ValidationException("Получатель уже указан");
        }
        // Each added receiver is checked as sending to approval checks the receivers.
        string error = null;
        if (document.Type.SendAction is SendToApprovementDocumentAction sendAction
            && args.Receivers.Any(x => !sendAction.ValidateReceiver(x, document.AuthorProfile, out error)))
        {
            throw new ValidationException(error);
        }
    }
}

public sealed class AddReceiversDocumentAction : AddReceiversDocumentAction<Document>;
