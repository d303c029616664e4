/*
 * Changes a message in a document's discussion. The text must not be blank, and only the sender's
 * real employee may edit a message that is not deleted. The text and attachments are replaced,
 * UpdateTime is stamped, and the updated message is saved through ChangeStorage. The message id is
 * returned.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers.Discussion;

/// <summary>
/// The sender changes the text and the attachments (files already uploaded, by id) of his message
/// in a document's discussion; a deleted message is not edited.
/// </summary>
public class EditDiscussionMessageCommandViewHandler(IUserService userService, IDiscussionDataService discussionDataService, IAttachmentService attachmentService)
    : CommandHandler<EditDiscussionMessageCommandViewDTO>
{
    public override async Task<object> ExecuteAsync(EditDiscussionMessageCommandViewDTO request, CancellationToken ct)
    {
        // Blank text is rejected before the message is loaded.
        if (string.IsNullOrWhiteSpace(request.Text))
            throw new ValidationException("Сообщение не может быть пустым");

        var message = (await discussionDataService.Get(request.MessageId))?.FromDataDTO()
                      ?? throw new EntityNotFoundException("Сообщение обсуждения не найдено");
        // This is the same ownership rule as for deletion: the sender profile's real employee must
        // be the user's, and a message with no sender or a deleted message is refused.
        if (message.SenderProfile?.RealEmployee.Id != userService.User.RealEmployeeId || message.DeleteTime != null)
            throw new ValidationException("Изменить можно только своё сообщение");

        message.Text = request.Text;
        // The attachment list is replaced, not merged, by what the given ids resolve to; a null
        // list counts as no ids.
        message.Attachments = (await attachmentService.GetAttachments((request.Attachments ?? []).Select(x => x.Id), ct)).ToList();
        // UpdateTime is set on every edit; it stays null only for messages that were never edited.
        message.UpdateTime = SystemTime.Now;

        ChangeStorage.Update(message.ToDataDTO());
        await ChangeStorage.SaveChanges();
        return message.Id;
    }
}
