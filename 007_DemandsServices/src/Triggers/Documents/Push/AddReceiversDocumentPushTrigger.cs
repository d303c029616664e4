/*
 * Builds receivers for AddReceiversDocumentCommand from the document's author scope plus the
 * member scope of each newly added approvement slot. Subscribe adds no action to the builder.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Triggers.Documents.Push
{
    public class AddReceiversDocumentPushTrigger : DocumentPushTrigger<AddReceiversDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {}
        
        protected override List<Profile> GetReceiversProfiles(AddReceiversDocumentCommand args)
        {
            var profiles = DocumentMembership.GetDocumentAuthorScope(args.Document);
            
            // Select yields one scope per new slot, and SelectMany(x => x) flattens them onto the
            // author list. Duplicates are kept.
            profiles.AddRange(
                args.NewApprovementSlots
                    .Select(DocumentMembership.GetApprovementSlotMemberScope)
                    .SelectMany(x => x));
            
            return profiles;
        }
    }
}
