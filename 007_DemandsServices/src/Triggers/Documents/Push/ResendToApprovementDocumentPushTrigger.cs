/*
 * Two triggers on ResendToApprovementDocumentAction, both with ExceptSelfPush turned off: one
 * notifies the document's author, the other the controllers together with the profile carried in
 * the command.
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

public class ResendToApprovementDocumentAuthorPushTrigger : DocumentPushTrigger<ResendToApprovementDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(ResendToApprovementDocumentCommand args)
    {
        // Author scope is taken from the document only.
        return DocumentMembership.GetDocumentAuthorScope(args.Document);
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<ResendToApprovementDocumentAction>();
    }
}

public class ResendToApprovementDocumentControlPushTrigger :
    DocumentPushTrigger<ResendToApprovementDocumentCommand>
{
    protected override bool ExceptSelfPush => false;

    protected override List<Profile> GetReceiversProfiles(ResendToApprovementDocumentCommand args)
    {
        var result = DocumentMembership.GetDocumentControlScope(args.Document);
        // The command's profile is appended after the controllers without a membership check, so
        // if it is already a controller it appears twice in the list.
        result.Add(args.Profile);
        return result;
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<ResendToApprovementDocumentAction>();
    }
}
