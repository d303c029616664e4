/*
 * Lets the current signer of an approval slot return the delegation they received. CanExecute
 * needs a Working document, the GiveBackSigningDelegation permission and a slot whose last
 * delegation names this appointment as signer. FillBlank proposes the first such slot and Validate
 * rechecks the choice. Execute removes that last delegation and hands it back through
 * ReturnedDelegation.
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

public abstract class GiveBackSignDocumentAction<TDocument> :
    DocumentAction<GiveBackSignDocumentCommand, TDocument>
    where TDocument : Document
{
    protected override void Execute(GiveBackSignDocumentCommand args, TDocument document)
    {
        // GetSlots only checks the last delegation, so the user may hold several delegations on the
        // slot; the last one is the one being given back.
        var delegation = args.Slot.GetLastDelegation();
        // After removal, the previous delegation, if any, becomes the last one: with [A→B, B→C]
        // and C giving back, [A→B] remains and the slot is listed for B.
        args.Slot.Delegations.Remove(delegation);
        args.ReturnedDelegation = delegation;
    }

    protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
    {
        if (document.State != DocumentState.Working)
        {
            return false;
        }
        if (!context.Permissions.Contains(ProfilePermission.GiveBackSigningDelegation))
        {
            return false;
        }
        return GetSlots(document, profile).Any();
    }

    protected override void Validate(GiveBackSignDocumentCommand args, TDocument document)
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

    protected override void FillBlank(GiveBackSignDocumentCommand command, TDocument document)
    {
        command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
    }

    protected virtual IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
    {
        // The ?. lets slots without delegations pass through the query; their null signer does not
        // match a set appointment.
        return document.StartedApprovement()
            .Where(x => x.GetLastDelegation()?.Signer == profile.Appointment);
    }
}

public sealed class GiveBackSignDocumentAction : GiveBackSignDocumentAction<Document>;
