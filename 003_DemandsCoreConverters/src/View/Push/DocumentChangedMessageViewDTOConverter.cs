using AutoMapper;
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;

namespace Demands.Core.Converters.View.Push
{
    /// <summary>
    /// The push message that a document changed: the document and the receiver's history item,
    /// linked to that item in the receiver's profile history (no link while no base address is
    /// configured).
    /// </summary>
    public class DocumentChangedMessageViewDTOConverter : PushMessageViewDTOConverter<DocumentChangedNotificationJob, DocumentChangedMessageViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<DocumentChangedNotificationJob, DocumentChangedMessageViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.DocumentId, x => x.MapFrom((j, _) => j.Document.Id));
            config.ForMember(x => x.DocumentTitle, x => x.MapFrom((j, _) => j.Document.Title));
            config.ForMember(x => x.DocumentTypeId, x => x.MapFrom((j, _) => j.Document.Type.Id));
            config.ForMember(x => x.ProfileHistoryItemId, x => x.MapFrom((j, _) => j.ProfileHistoryItem == null ? (Guid?)null : j.ProfileHistoryItem.Id));
        }

        protected override string GetUrl(DocumentChangedNotificationJob job, DocumentChangedMessageViewDTO dto) =>
            DemandsConfig.ProfileHistoryUrlFormat == null ? null
                : string.Format(DemandsConfig.ProfileHistoryUrlFormat, job.ReceiverProfile.Id, dto.ProfileHistoryItemId, dto.DocumentId);
    }

    /// <summary>
    /// The push message that a multicast announcement was published, sent as a document change of
    /// its own type (MulticastAnnouncement): the announcement and the receiver's history item, linked
    /// like a document change; an important announcement comes as urgent.
    /// </summary>
    public class MulticastAnnouncementMessageViewDTOConverter : PushMessageViewDTOConverter<MulticastAnnouncementNotificationJob, DocumentChangedMessageViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<MulticastAnnouncementNotificationJob, DocumentChangedMessageViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.DocumentId, x => x.MapFrom((j, _) => j.Document.Id));
            config.ForMember(x => x.DocumentTitle, x => x.MapFrom((j, _) => j.Document.Title));
            config.ForMember(x => x.DocumentTypeId, x => x.MapFrom((j, _) => j.Document.Type.Id));
            config.ForMember(x => x.ProfileHistoryItemId, x => x.MapFrom((j, _) => j.ProfileHistoryItem == null ? (Guid?)null : j.ProfileHistoryItem.Id));
            config.ForMember(x => x.NotificationIsUrgent, x => x.MapFrom((j, _) => j.NotificationIsUrgent || j.IsImportant));
        }

        protected override string GetUrl(MulticastAnnouncementNotificationJob job, DocumentChangedMessageViewDTO dto) =>
            DemandsConfig.ProfileHistoryUrlFormat == null ? null
                : string.Format(DemandsConfig.ProfileHistoryUrlFormat, job.ReceiverProfile.Id, dto.ProfileHistoryItemId, dto.DocumentId);
    }

    /// <summary>
    /// The push message about expired documents, linked to the receiver's profile.
    /// </summary>
    public class ExpiredDocumentsMessageViewDTOConverter : PushMessageViewDTOConverter<ExpiredDocumentsNotificationJob, ExpiredDocumentsMessageViewDTO>
    {
        protected override string GetUrl(ExpiredDocumentsNotificationJob job, ExpiredDocumentsMessageViewDTO dto) =>
            DemandsConfig.BaseUrl == null ? null : DemandsConfig.BaseUrl + "/#profile/" + job.ReceiverProfile.Id;
    }
}
