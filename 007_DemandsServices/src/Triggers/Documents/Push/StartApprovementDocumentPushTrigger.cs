/*
 * Pushes a signature request to the responsible scope of each started approvement slot, also
 * through external services. It records history under the SendToApprovementDocumentCommand type,
 * excludes self from history, and marks pushes urgent from document-level deadlines.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Triggers.Documents.Push;

public class StartApprovementDocumentPushTrigger : DocumentPushTrigger<IStartApprovementCommand>
{
    /// <summary>
    /// Order is overridden to 8; its effect relative to other triggers is decided by the base
    /// ordering.
    /// </summary>
    public override int Order => 8;

    protected override string NotificationTitle => "Поступил документ на подпись";

    protected override bool NotifyViaExternalServices => true;

    protected override bool ExceptSelfHistoryItem => true;
    
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<StartApprovementDocumentTrigger>();
    }

    /// <summary>
    /// Unlike the set-responsible triggers, no slot is passed: the deadline check is document-level
    /// for the receiver's appointment.
    /// </summary>
    protected override bool GetNotificationIsUrgent(IStartApprovementCommand args, Profile receiver)
    {
        var document = args.Document;

        return document.IsDeadlineExpired(receiver.Appointment)
            || document.IsPredeadlineExpired(receiver.Appointment);
    }

    protected override List<Profile> GetReceiversProfiles(IStartApprovementCommand args)
    {
        var receivers = new List<Profile>();
        // Responsible scopes of all started slots are concatenated without removing duplicates.
        foreach (var approvementSlot in args.StartedApprovementSlots)
        {
            var receiversProfiles = DocumentMembership.GetApprovementSlotResponsibleScope(approvementSlot);
            receivers.AddRange(receiversProfiles);
        }

        return receivers;
    }

    /// <summary>
    /// Every start-approvement command is recorded under this one type name.
    /// </summary>
    protected override string GetProfileHistoryItemType(IStartApprovementCommand args)
    {
        return nameof(SendToApprovementDocumentCommand);
    }
}
