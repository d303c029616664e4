/*
 * When a multicast announcement finishes approval, notifies every person who holds an active main
 * appointment in the receiving org units. Execute resolves each org unit to appointments according
 * to its level, merges them without repeats and turns each one into a personal profile. For every
 * profile it stores a history item whose subtitle comes from the note sticker service, queues a
 * push notification job carrying that item, and tells the counter service about the new item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;
using Demands.Services.LanguageUtils;
using Demands.Services.NoteStickers;
using Demands.Services.Profiles;
using Demands.Services.Public;
using Demands.Services.Triggers.Documents;

namespace Demands.Services.Triggers.MulticastAnnouncement
{
    public class MulticastAnnouncementPushTrigger : DocumentTrigger<IEndApprovementCommand, Core.Model.Documents.MulticastAnnouncement>
    {
        /// <summary>
        /// These services are looked up through the Service locator on every access rather than
        /// held in fields.
        /// </summary>
        private static IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

        private static ICounterUpdateService CounterUpdateService => Service<ICounterUpdateService>.GetInstance();

        private static IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

        private static INoteStickerService NoteStickerService => Service<INoteStickerService>.GetInstance();

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<EndApprovementDocumentTrigger>();
        }

        protected override void Execute(IEndApprovementCommand args, Core.Model.Documents.MulticastAnnouncement document)
        {
            // Distinct runs before profiles are built, so an appointment reached through more than
            // one receiver org unit yields only one profile and one notification. For example, the
            // same appointment can be found under a unit and under the whole organization.
            var receiversProfiles = document.ReceiversOrgUnits
                .SelectMany(GetReceiversAppointments)
                .Distinct()
                .ToList()
                .Select(Profiles.Profiles.CreatePersonalProfile)
                .ToList();

            foreach (var profile in receiversProfiles)
            {
                var item = CreateHistoryItem(args, profile);
                // The subtitle is derived from the fully populated item, so it must be set after
                // CreateHistoryItem and before the item is stored.
                item.Subtitle = NoteStickerService.GetText(item);
                ProfileHistoryStorage.Create(item);

                var job = CreatePushNotificationJob(profile, document, item);
                PendingJobs.AddPushNotificationJob<MulticastAnnouncementNotificationJob>(job);

                CounterUpdateService.OnNewProfileHistoryItem(item);
            }
        }

        private List<Appointment> GetReceiversAppointments(OrgUnit orgUnit)
        {
            // OrgUnitLevel.All is handled like a plain org unit, Organization takes every
            // appointment, and unlisted levels contribute no receivers. In each listed case only
            // active main appointments are kept.
            switch (orgUnit.Level)
            {
                case OrgUnitLevel.All:
                case OrgUnitLevel.OrgUnit:
                    return AppointmentService.GetByOrgUnit(orgUnit.Id).Where(x => x.IsActive).Where(x => x.IsMain).ToList();
                case OrgUnitLevel.OperationalUnit:
                    return AppointmentService.GetByOperationOrgUnit(orgUnit.Id).Where(x => x.IsActive).Where(x => x.IsMain).ToList();
                case OrgUnitLevel.Organization:
                    return AppointmentService.GetAll().Where(x => x.IsActive).Where(x => x.IsMain).ToList();
                default:
                    return new List<Appointment>();
            }
        }

        private MulticastAnnouncementNotificationJob CreatePushNotificationJob(Profile receiver, Core.Model.Documents.MulticastAnnouncement document, ProfileHistoryItem historyItem)
        {
            // A null IsImportant on the document becomes false.
            var job = new MulticastAnnouncementNotificationJob
            {
                IsImportant = document.IsImportant.GetValueOrDefault(),
                ReceiverProfile = receiver,
                Document = document,
                ProfileHistoryItem = historyItem
            };

            // The template is rendered for the author and the receiver's real employee to give the
            // external notification text, and the document title is sent with it.
            var text = TextEngine.ProcessHistoryTemplate("[author] опубликовал[ending] уведомление", document.AuthorProfile, receiver.RealEmployee);
            job.TrySetExternalNotification(text, document.Title);
            return job;
        }

        private ProfileHistoryItem CreateHistoryItem(IEndApprovementCommand command, Profile receiverProfile)
        {
            var historyItem = new ProfileHistoryItem(command.Document)
            {
                Receiver = receiverProfile,
                DocumentHistoryItem = command.HistoryItem,
                Date = command.HistoryItem.Date,
                Type = nameof(MulticastAnnouncement),
                Initiator = command.HistoryItem.Profile,
            };

            // The initiator's own item keeps the read state set by the ProfileHistoryItem
            // constructor; only other receivers are explicitly marked unread.
            if (command.Profile.Id != receiverProfile.Id)
            {
                historyItem.IsRead = false;
            }

            return historyItem;
        }
    }
}
