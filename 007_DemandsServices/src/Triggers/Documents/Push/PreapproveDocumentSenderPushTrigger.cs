/*
 * Two triggers notify the sender of a preapprovement slot, one on PreapproveDocumentAction and the
 * other on PrerejectDocumentAction. They share the same receiver lookup and flags and differ only
 * in the action they subscribe to and their fixed title. Both also send through external services
 * and turn ExceptSelfPush off.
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

public class PreapproveDocumentSenderPushTrigger : DocumentPushTrigger<PreapproveDocumentCommand>
{
    /// <summary>
    /// A fixed title shared by every receiver, so no per-receiver title logic is needed.
    /// </summary>
    protected override string NotificationTitle => "Документ предварительно согласован";
    protected override bool NotifyViaExternalServices => true;
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(PreapproveDocumentCommand args)
    {
        // Receivers come only from the preapprovement slot carried by the command, not from the
        // document's other members.
        return DocumentMembership.GetPreapprovementSlotSenderScope(args.PreapprovementSlot);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<PreapproveDocumentAction>();
    }
}

/// <summary>
/// Bound to PrerejectDocumentAction, so it fires on an objection and not on preapproval.
/// </summary>
public class PrerejectDocumentSenderPushTrigger : DocumentPushTrigger<PrerejectDocumentCommand>
{
    /// <summary>
    /// A fixed title reporting the objection; it is the only value that separates this trigger's
    /// message from the preapproval one.
    /// </summary>
    protected override string NotificationTitle => "По документу есть возражение";
    protected override bool NotifyViaExternalServices => true;
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(PrerejectDocumentCommand args)
    {
        // Same lookup as the preapproval trigger, so both outcomes reach the same sender.
        return DocumentMembership.GetPreapprovementSlotSenderScope(args.PreapprovementSlot);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<PrerejectDocumentAction>();
    }
}
