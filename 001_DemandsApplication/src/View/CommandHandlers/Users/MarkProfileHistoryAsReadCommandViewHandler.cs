using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Users;
using Demands.Core.Data.API;
using Demands.Services;
using Demands.Services.Public;

namespace Demands.Application.View.CommandHandlers.Users
{
    /// <summary>
    /// Marks every unread item of the current user's profile history as read and takes them off the
    /// unread history counters.
    /// </summary>
    public class MarkProfileHistoryAsReadCommandViewHandler(ICounterUpdateService counterUpdateService, IUserService userService)
        : CommandHandler<MarkProfileHistoryAsReadCommandViewDTO>
    {
        public override async Task<object> ExecuteAsync(MarkProfileHistoryAsReadCommandViewDTO request, CancellationToken ct)
        {
            var employee = userService.User.RealEmployee;
            var unreadIds = await ProfileHistoryStorage.GetUnreadIds(employee.Id);
            ProfileHistoryStorage.MarkAsRead(unreadIds);
            await ChangeStorage.SaveChanges();

            if (unreadIds.Any())
                counterUpdateService.OnReadProfileHistoryItems(employee, unreadIds);
            return null;
        }
    }
}
