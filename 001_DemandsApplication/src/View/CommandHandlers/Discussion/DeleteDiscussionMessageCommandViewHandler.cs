/*
 * Marks a discussion message as deleted instead of removing it. The message is loaded, and only
 * its sender's real employee may act, and only while the message is not yet deleted. DeleteTime is
 * then stamped and the update saved. DiscussionApiService.Search leaves such messages out.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers.Discussion;

/// <summary>
/// The sender deletes his message from a document's discussion: it is kept, marked with the time
/// of its deletion.
/// </summary>
public class DeleteDiscussionMessageCommandViewHandler(IUserService userService, IDiscussionDataService discussionDataService)
    : CommandHandler<DeleteDiscussionMessageCommandViewDTO>
{
    public override async Task<object> ExecuteAsync(DeleteDiscussionMessageCommandViewDTO request, CancellationToken ct)
    {
        var message = (await discussionDataService.Get(request.MessageId))?.FromDataDTO()
                      ?? throw new EntityNotFoundException("Сообщение обсуждения не найдено");
        // The sender profile's real employee is compared with the user's real employee, so any
        // profile of the same employee may delete. A message with no sender profile is refused,
        // and so is one that is already deleted, so deleting twice fails.
        if (message.SenderProfile?.RealEmployee.Id != userService.User.RealEmployeeId || message.DeleteTime != null)
            throw new ValidationException("Удалить можно только своё сообщение");

        // The message stays in storage, and only its DeleteTime is set.
        message.DeleteTime = SystemTime.Now;

        ChangeStorage.Update(message.ToDataDTO());
        await ChangeStorage.SaveChanges();
        return message.Id;
    }
}
