/*
 * When a user makes themselves controller, notifies the control scope of the new seat and the
 * command's own profile.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push;

public class SetOneselfControllerDocumentPushTrigger : DocumentPushTrigger<SetOneselfControllerDocumentCommand>
{
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<SetOneselfControllerDocumentAction>();
    }

    protected override List<Profile> GetReceiversProfiles(SetOneselfControllerDocumentCommand args)
    {
        var profiles = DocumentMembership.GetImplementationControlScope(args.NewSeat);
        // Appends to the list returned by GetImplementationControlScope rather than to a new list.
        profiles.Add(args.Profile);
        return profiles;
    }
}
