/*
 * On ReturnToWorkResponsibilityDocumentAction, notifies the signer appointment or org-unit scope
 * of the implementation delegation in the command.
 */
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push;

public class ReturnToWorkResponsibilityDocumentPushTrigger : DocumentPushTrigger<ReturnToWorkResponsibilityDocumentCommand>
{
    protected override List<Profile> GetReceiversProfiles(ReturnToWorkResponsibilityDocumentCommand args)
    {
        // Receivers come only from the delegation; the document and other slots play no part, and
        // the inherited title and flags apply.
        return DocumentMembership.GetImplementationDelegationSignerAppointmentOrOrgUnitScope(args.Delegation);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<ReturnToWorkResponsibilityDocumentAction>();
    }
}
