/*
 * When a multicast announcement finishes approval, grants view access to every org unit in
 * ReceiversOrgUnits by appending one external view permission per unit to the document's access
 * list, with the author's employee as granter.
 */
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;
using Demands.Services.Triggers.Documents;
using System.Linq;

namespace Demands.Services.Triggers.MulticastAnnouncement
{
    public class MulticastAnnouncementAccessTrigger : DocumentAccessTrigger<IEndApprovementCommand, Core.Model.Documents.MulticastAnnouncement>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<EndApprovementDocumentTrigger>();
        }

        protected override void Execute(IEndApprovementCommand args, Core.Model.Documents.MulticastAnnouncement announcement)
        {
            // An empty ReceiversOrgUnits adds nothing; the permission timestamp is read from
            // SystemTime.Now as each item is built.
            announcement.ReceiversOrgUnits.Select(x => new DocumentAccessPermission
            {
                Date = SystemTime.Now, 
                Granter = announcement.AuthorProfile.Employee,
                ReceiverType = DocumentAccessPermissionReceiverType.External,
                Objective = DocumentAccessObjective.View,
                ReceiverOrgUnit = x
            }).ForEach(announcement.AccessList.Add);
        }
    }
}
