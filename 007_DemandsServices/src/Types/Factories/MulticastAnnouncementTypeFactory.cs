/*
 * Defines the announcement broadcast document type: its fixed id, names, hint and inner approval
 * scope. New drafts default their receivers to the root org unit and get an inner chief approval
 * slot when the type supplies a default chief. The action list is rebuilt from scratch instead of
 * adjusted, and two announcement triggers are enabled. The org unit service is injected only so
 * drafts can find the root.
 */
using System;
using System.Collections.Generic;
using Demands.Core;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.Actions.MulticastAnnouncements;
using Demands.Services.Extensions;
using Demands.Services.Triggers.MulticastAnnouncement;

namespace Demands.Services.Types.Factories
{
    public class MulticastAnnouncementTypeFactory : MulticastAnnouncementTypeFactory<MulticastAnnouncement>
    {
        public MulticastAnnouncementTypeFactory(DocumentTypeActionListBuilder actionListBuilder, DocumentTypeTriggerListBuilder triggerListBuilder, IOrgUnitService orgUnitService) : base(actionListBuilder, triggerListBuilder, orgUnitService)
        {
        }
    }

    public abstract class MulticastAnnouncementTypeFactory<TMulticastAnnouncement> : DocumentTypeFactory<TMulticastAnnouncement> where TMulticastAnnouncement : MulticastAnnouncement, new()
    {
        /// <summary>
        /// Used only by CreateDraft to find the root org unit.
        /// </summary>
        private readonly IOrgUnitService _orgUnitService;

        public MulticastAnnouncementTypeFactory(DocumentTypeActionListBuilder actionListBuilder, DocumentTypeTriggerListBuilder triggerListBuilder, IOrgUnitService orgUnitService) : base(actionListBuilder, triggerListBuilder)
        {
            _orgUnitService = orgUnitService;
        }

        public static Guid DocumentTypeId => new Guid("{DEABDD87-1B86-4E82-AAB7-F9A5351EC2CF}");

        public override Guid TypeId => DocumentTypeId;

        public override string Name => "Рассылка объявления";

        public override string ShortName => DocumentTypeShortName.Announcement;

        /// <summary>
        /// Announcements are approved within the organisation.
        /// </summary>
        public override ApprovementScope ApprovementScope => ApprovementScope.Inner;

        public override TMulticastAnnouncement CreateDraft(DocumentType type, Profile profile, Guid? id = null)
        {
            // The base creates the draft first, and the announcement defaults are applied on top
            // of it.
            var result = base.CreateDraft(type, profile, id);

            // Replaces any receivers with a new list holding only the root unit, so a fresh draft
            // targets the whole organisation.
            result.ReceiversOrgUnits = new List<OrgUnit> {_orgUnitService.GetRoot()};
            var chief = type.GetDefaultInnerChiefApprover(result);
            // When the type has no default chief, the draft is left without a chief approval slot.
            if (chief != null)
            {
                result.SetInnerChiefApprovementSlot(chief);
            }

            return result;
        }

        /// <summary>
        /// RemoveAll drops every base action, so only the listed announcement-specific and generic
        /// document actions are available for this type.
        /// </summary>
        public override DocumentTypeActionListBuilder Actions =>
            base.Actions
                .RemoveAll()
                .Add<EditMulticastAnnouncementAction>()
                .Add<CreateMulticastAnnouncementAction>()
                .Add<SendToApprovementMulticastAnnouncementAction>()
                .Add<ResendToApprovementDocumentAction>()
                .Add<RevokeMulticastAnnouncementAction>()
                .Add<RejectDocumentAction>()
                .Add<RefuseToApproveDocumentAction>()
                .Add<AcceptDocumentAction>()
                .Add<DeleteDocumentAction>()
                .Add<DelegateSignDocumentAction>()
                .Add<GiveBackSignDocumentAction>()
                .Add<RevokeSignDocumentAction>()
                .Add<UpdateAccessDocumentAction>()
                .Add<RevertEditDocumentAction>()
            ;

        /// <summary>
        /// Turns on the two announcement triggers (push to the receivers and their access), which
        /// the base type does not have.
        /// </summary>
        public override DocumentTypeTriggerListBuilder Triggers =>
            base.Triggers
                .Set<MulticastAnnouncementPushTrigger>(null)
                .Set<MulticastAnnouncementAccessTrigger>(null);

        /// <summary>
        /// The hint is the same for every announcement, whatever its content.
        /// </summary>
        public override string GetDocumentTypeHint(TMulticastAnnouncement document) => DocumentTypeHint.Announcement;
    }
}
