/*
 * Serves a document's discussion through the API. Search and Send both load the document first and
 * check that the caller's profile has access to it. Search then takes the ids of the messages the
 * discussion service allows for the document's details, loads them, drops deleted ones and orders
 * the rest by creation time. Send validates the text and the document's permission to send, builds
 * the message with its receivers and an optional quote, and stores it through ChangeStorage. It
 * then passes the discussion as it was before and after the save to the counter update service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.Api;
using Demands.Application.View;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Profiles;
using Demands.DTO.Discussion;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Public;

namespace Demands.Application.Public.Api
{
    /// <summary>
    /// A document's discussion through the API: the messages the caller's profile can see, and new
    /// messages stored with the document's discussion.
    /// </summary>
    public class DiscussionApiService(
        IDocumentService documentService,
        IDiscussionService discussionService,
        IDiscussionDataService discussionDataService,
        IOrgUnitService orgUnitService,
        IEmployeeService employeeService,
        IDocumentDataService documentDataService,
        ICounterUpdateService counterUpdateService) : BaseService, IDiscussionApiService
    {
        public async Task<List<DiscussionMessageApiDTO>> Search(DiscussionSearchOptionsApiDTO dto)
        {
            // A missing document, or missing details, throws DocumentNotFoundException; the access
            // check runs before the details are loaded.
            var document = await documentService.Get(dto.DocumentId) ?? throw new DocumentNotFoundException();
            document.GetProfileAndEnsureAccess(User);

            var details = await documentService.GetDetails(dto.DocumentId) ?? throw new DocumentNotFoundException();
            // Only the messages the discussion service allows are loaded. The DeleteTime filter
            // hides messages that DeleteDiscussionMessageCommandViewHandler marked as deleted but
            // kept in storage.
            var ids = discussionService.GetAccessible(details).Select(x => x.Id).ToList();
            var messages = await discussionDataService.Get(ids);
            return messages
                .Where(x => x.DeleteTime == null)
                .OrderBy(x => x.CreateTime)
                .Select(x => x.FromDataDTO().ToApiDTO())
                .ToList();
        }

        public async Task<DiscussionMessageApiDTO> Send(SendDiscussionMessageApiDTO dto)
        {
            // Empty or whitespace-only text is rejected before anything is loaded.
            if (string.IsNullOrWhiteSpace(dto.Text))
                throw new ValidationException("Сообщение не может быть пустым");

            var document = await documentService.Get(dto.DocumentId) ?? throw new DocumentNotFoundException();
            var profile = document.GetProfileAndEnsureAccess(User);
            // Access to the document is not enough; the document must also allow this profile to
            // post.
            if (!document.CanSendDiscussionMessage(profile))
                throw new ValidationException("Отправка сообщений в обсуждение документа недоступна");

            // With no receivers given, the message gets a single All receiver. A QuoteId that
            // matches no stored message leaves Quote null instead of failing.
            var message = new DiscussionMessage
            {
                DocumentId = document.Id,
                Text = dto.Text,
                CreateTime = SystemTime.Now,
                SenderProfile = profile,
                Receivers = dto.Receivers.Any() ? dto.Receivers.Select(x => ToReceiver(x, profile)).ToList() : [DiscussionMessageReceiver.All()],
                Quote = dto.QuoteId is { } quoteId ? (await discussionDataService.Get(quoteId))?.FromDataDTO() : null
            };

            // The discussion is read before the save, and again after it, so the counter service
            // can compare the two states. Reading the first state after SaveChanges would already
            // include the new message.
            var before = (await documentDataService.GetDetails(document.Id)).Discussion;
            ChangeStorage.Create(message.ToDataDTO());
            await ChangeStorage.SaveChanges();
            counterUpdateService.OnDiscussionChanged(document.Id, before, (await documentDataService.GetDetails(document.Id)).Discussion);
            return message.ToApiDTO();
        }

        /// <summary>
        /// All needs no id, and Myself uses the sender profile's employee. OrgUnit and Employee
        /// need their id and throw ValidationException without it. Any other type is rejected.
        /// </summary>
        private DiscussionMessageReceiver ToReceiver(DiscussionMessageReceiverApiDTO dto, Profile profile) => dto.Type switch
        {
            DiscussionMessageReceiverType.All => DiscussionMessageReceiver.All(),
            DiscussionMessageReceiverType.Myself => DiscussionMessageReceiver.Myself(profile.Employee),
            DiscussionMessageReceiverType.OrgUnit => DiscussionMessageReceiver.FromOrgUnit(
                orgUnitService.Get(dto.OrgUnitId ?? throw new ValidationException("Не указано подразделение получателя"))),
            DiscussionMessageReceiverType.Employee => DiscussionMessageReceiver.FromEmployee(
                employeeService.GetEmployee(dto.EmployeeId ?? throw new ValidationException("Не указан сотрудник получателя"))),
            _ => throw new ValidationException($"Неизвестный получатель {dto.Type}")
        };
    }
}
