using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// The sender takes the document back from coordinators who have not finished: their empowerment
/// slots from him leave the document.
/// </summary>
public abstract class RevokeCoordinationDocumentAction<TDocument> :
    DocumentAction<RevokeCoordinationDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(RevokeCoordinationDocumentCommand args, TDocument document)
    {
        var slots = GetSlots(document, args.Profile).Where(x => args.Coordinators.Contains(x.Owner)).ToList();
        slots.ForEach(x => document.Empowerment.Remove(x));
        args.RevokedSlots.AddRange(slots);
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        return GetSlots(document, profile).Any();
    }

    protected override void FillBlank(RevokeCoordinationDocumentCommand command, TDocument document)
    {
        command.Coordinators = GetSlots(document, command.Profile).Select(x => x.Owner).Distinct().ToList();
    }

    protected override void Validate(RevokeCoordinationDocumentCommand args, TDocument document)
    {
        var owners = GetSlots(document, args.Profile).Select(x => x.Owner).ToList();
        if (!args.Coordinators.Any() || args.Coordinators.Any(x => !owners.Contains(x)))
        {
            throw new ValidationException("Укажите координаторов, у которых документ на координации");
        }
    }

    private static IEnumerable<EmpowermentSlot> GetSlots(TDocument document, Profile profile) =>
        document.Empowerment.Where(x => !x.IsSigned()).Where(x => x.Sender == profile.Appointment);
}

public sealed class RevokeCoordinationDocumentAction : RevokeCoordinationDocumentAction<Document>;
