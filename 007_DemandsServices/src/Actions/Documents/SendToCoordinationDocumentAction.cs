using System.Linq;
using Demands.Core;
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
/// An approver whose slot is started sends the document to a coordinator: the coordinator gets an
/// empowerment slot of his own with a scratch list (the given one, else a new one of his), which
/// he finishes (FinishCoordinationDocumentAction) and the sender may revoke.
/// </summary>
public abstract class SendToCoordinationDocumentAction<TDocument> :
    DocumentAction<SendToCoordinationDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(SendToCoordinationDocumentCommand args, TDocument document)
    {
        args.NewSlot = new EmpowermentSlot
        {
            Document = document,
            Owner = args.Coordinator,
            Sender = args.Profile.Appointment,
            StartDate = SystemTime.Now,
            ScratchList = args.ScratchList ?? new ScratchList { Author = args.Coordinator.Employee, CreateTime = SystemTime.Now }
        };
        document.Empowerment.Add(args.NewSlot);
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        if (document.State != DocumentState.OnApprovement)
        {
            return false;
        }
        return document.StartedApprovement().Any(x => x.GetApprover() == profile.Appointment);
    }

    protected override void Validate(SendToCoordinationDocumentCommand args, TDocument document)
    {
        if (args.Coordinator == null || args.Coordinator == args.Profile.Appointment)
        {
            throw new ValidationException("Укажите координатора");
        }
        // One open coordination a coordinator from the same sender.
        if (document.Empowerment.Any(x => !x.IsSigned() && x.Owner == args.Coordinator && x.Sender == args.Profile.Appointment))
        {
            throw new ValidationException("Документ уже отправлен этому координатору");
        }
    }
}

public sealed class SendToCoordinationDocumentAction : SendToCoordinationDocumentAction<Document>;
