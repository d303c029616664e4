/*
 * Notifies those responsible for each started implementation of a registered document, plus the
 * org-unit scope of each such slot, and also sends through external services. It subscribes to
 * RegisterErrandAction from the errand actions while taking RegisterDocumentCommand as its
 * argument.
 */
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Errands;
using Demands.Services.NoteStickers.Factories;

namespace Demands.Services.Triggers.Documents.Push;

public class RegisterDocumentResponsiblePushTrigger : DocumentPushTrigger<RegisterDocumentCommand>
{
    protected override string NotificationTitle => "Поступил документ на исполнение";
    protected override bool NotifyViaExternalServices => true;
    /// <summary>
    /// Order is set to 3, while the other triggers in this document keep the inherited value.
    /// </summary>
    public override int Order => 3;

    protected override List<Profile> GetReceiversProfiles(RegisterDocumentCommand args)
    {
        var result = new List<Profile>();
        // A document with no started implementation yields an empty list.
        foreach (var implementation in args.Document.StartedImplementation())
        {
            var responsibleScope = DocumentMembership.GetImplementationSlotResponsibleScope(implementation);
            result.AddRange(responsibleScope);
            // For each slot, the responsible profiles are added before the org-unit scope; nothing
            // is deduplicated across slots or scopes.
            var orgUnitScope = DocumentMembership.GetImplementationSlotResponsibleOrgUnitScope(implementation);
            result.AddRange(orgUnitScope);
        }

        return result;
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<RegisterErrandAction>();
    }
}
