/*
 * Builds profile history items for a document command, stores them, and queues a push notification
 * job for each receiver. Execute first gathers receivers through CreateHistoryItems, splits the
 * items into those in the history storage change list and the rest, applies the patch service,
 * sets subtitles and saves every item. Counter updates and the history item attached to a push job
 * come only from the out-of-change-list items. GetReceiversProfiles is called twice per Execute,
 * once here and once for pushes, and CreateHistoryItems appends to the list it returns.
 */
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;
using Demands.Services.NoteStickers;
using Demands.Services.Public;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Triggers
{
    public abstract class DocumentPushTrigger<TCommand> : DocumentTrigger<TCommand> where TCommand : class, IDocumentCommand
    {
        protected abstract List<Profile> GetReceiversProfiles(TCommand args);

        /// <summary>
        /// Overrides the base default Order of 0.
        /// </summary>
        public override int Order => 7;

        protected IDocumentMembershipService DocumentMembership => Service<IDocumentMembershipService>.GetInstance();

        private ICounterUpdateService CounterUpdateService => Service<ICounterUpdateService>.GetInstance();

        private ProfileHistoryPatchService PatchService => Service<ProfileHistoryPatchService>.GetInstance();

        private INoteStickerService NoteStickerService => Service<INoteStickerService>.GetInstance();

        protected virtual string NotificationTitle => null;

        protected virtual string NotificationText => null;

        protected virtual bool NotifyViaExternalServices => false;

        protected virtual bool ExceptSelfPush => true;

        protected virtual bool ExceptSelfHistoryItem => false;

        protected override void Execute(TCommand args)
        {
            var historyItems = CreateHistoryItems(args);
            // The split is taken from the freshly built items before the patch, subtitles or
            // storage touch them.
            var scopedHistoryItems = historyItems.Where(ProfileHistoryStorage.IsInChangeList).ToList();

            PatchService.Apply(args.Document, historyItems);

            historyItems.ForEach(x => x.Subtitle = NoteStickerService.GetText(x));
            historyItems.ForEach(ProfileHistoryStorage.Create);

            // Items in the change list are still stored, but they get no counter update and are
            // not attached to push jobs.
            var outOfScopedHistoryItems = historyItems.Except(scopedHistoryItems).ToList();
            outOfScopedHistoryItems.ForEach(CounterUpdateService.OnNewProfileHistoryItem);

            AddPushMessages(args, outOfScopedHistoryItems);
        }

        private void AddPushMessages(TCommand args, IEnumerable<ProfileHistoryItem> historyItems)
        {
            // Collapsing by real employee means several profiles of one employee yield a single
            // push receiver, whichever appears first.
            var receiversProfiles = GetReceiversProfiles(args).DistinctBy(p => p.RealEmployee.Id).ToList();

            if (ExceptSelfPush)
            {
                // Compares real employees, not profiles, so every profile of the initiating
                // employee is dropped.
                receiversProfiles.RemoveAll(x => x.RealEmployee.Id == args.Profile.RealEmployee.Id);
            }

            // Keys are receiver profile Ids, unique because CreateHistoryItems already
            // deduplicated by profile Id.
            var profilesByEmployee = historyItems.ToDictionary(x => x.Receiver.Id);

            foreach (var receiverProfile in receiversProfiles.DistinctBy(x => x.Id))
            {
                // A receiver whose item was in the change list, or who got no item, has no entry
                // here.
                var historyItem = profilesByEmployee.GetOrDefault(receiverProfile.Id);
                PendingJobs.AddPushNotificationJob<DocumentChangedNotificationJob>(CreatePushNotificationJob(receiverProfile, args, historyItem));
            }
        }

        protected virtual string GetNotificationTitle(TCommand args, Profile receiver)
        {
            return NotificationTitle;
        }

        protected virtual string GetNotificationText(TCommand args, Profile receiver)
        {
            // With no NotificationText override, the document title is used.
            return NotificationText ?? args.Document.Title;
        }

        protected virtual bool GetNotificationIsUrgent(TCommand args, Profile receiver)
        {
            return false;
        }

        /// <summary>
        /// Название команды, выполнение которого приводит к созданию записи истории профиля.
        /// </summary>
        protected virtual string GetProfileHistoryItemType(TCommand args)
        {
            // By default this is the runtime class name of the command, not TCommand.
            return args.GetType().Name;
        }

        private DocumentChangedNotificationJob CreatePushNotificationJob(Profile receiver, TCommand args, ProfileHistoryItem historyItem)
        {
            var jobContext = new DocumentChangedNotificationJob
            {
                Document = args.Document,
                ProfileHistoryItem = historyItem,
                ReceiverProfile = receiver
            };

            // Unlike ExceptSelfPush, this compares profile Ids, so another profile of the same
            // employee still gets the external notification.
            if (NotifyViaExternalServices && args.Profile.Id != receiver.Id)
            {
                jobContext.TrySetExternalNotification(GetNotificationTitle(args, receiver), GetNotificationText(args, receiver), GetNotificationIsUrgent(args, receiver));
            }

            return jobContext;
        }

        protected virtual List<ProfileHistoryItem> CreateHistoryItems(TCommand args)
        {
            // This list is changed in place by the two Add calls below.
            var receiversProfiles = GetReceiversProfiles(args);
            if (!ExceptSelfHistoryItem)
            {
                receiversProfiles.Add(args.Profile);
            }

            if (args.CommandDelegation != null)
            {
                receiversProfiles.Add(args.CommandDelegation.ReceiverProfile);
            }

            var items = new List<ProfileHistoryItem>();

            // A profile added twice, for example the initiator who is also a receiver, yields one
            // item, keeping the first occurrence.
            foreach (var receiverProfile in receiversProfiles.DistinctBy(x => x.Id))
            {
                var historyItem = CreateHistoryItem(args, receiverProfile);
                items.Add(historyItem);
            }

            return items;
        }

        private ProfileHistoryItem CreateHistoryItem(TCommand command, Profile receiverProfile)
        {
            var profileHistoryItem = new ProfileHistoryItem(command.Document)
            {
                Receiver = receiverProfile,
                DocumentHistoryItem = command.HistoryItem,
                Date = command.HistoryItem.Date,
                Type = GetProfileHistoryItemType(command),
                Initiator = command.HistoryItem.Profile,
            };

            // Only with external notification on is the item marked unread, and then only for
            // profiles that did not execute the command; otherwise IsRead keeps the value
            // ProfileHistoryItem starts with.
            if (NotifyViaExternalServices && !IsExecutor(command, receiverProfile))
            {
                profileHistoryItem.IsRead = false;
            }

            return profileHistoryItem;
        }

        /// <summary>
        /// The executor is the command's profile or, when the command is delegated, the
        /// delegation's receiver profile.
        /// </summary>
        private bool IsExecutor(TCommand command, Profile receiverProfile)
        {
            if (command.Profile.Id == receiverProfile.Id)
            {
                return true;
            }

            if (command.CommandDelegation != null && command.CommandDelegation.ReceiverProfile.Id == receiverProfile.Id)
            {
                return true;
            }

            return false;
        }
    }
}
