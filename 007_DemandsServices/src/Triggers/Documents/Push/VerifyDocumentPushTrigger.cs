/*
 * After VerifyDocumentAction, pushes only to the verifying profile itself and writes no profile
 * history.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class VerifyDocumentPushTrigger : DocumentPushTrigger<VerifyDocumentCommand>
{
    /// <summary>
    /// ExceptSelfPush is off, which matters here because the only receiver is the acting profile
    /// itself.
    /// </summary>
    protected override bool ExceptSelfPush => false;

    protected override bool ExceptSelfHistoryItem => false;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<VerifyDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(VerifyDocumentCommand args)
    {
        // The single receiver is the command's profile.
        return new List<Profile> { args.Profile };
    }

    /// <summary>
    /// An empty list means no history items are created.
    /// </summary>
    protected override List<ProfileHistoryItem> CreateHistoryItems(VerifyDocumentCommand args)
    {
        return new List<ProfileHistoryItem>();
    }
}
