using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Extensions;
using Demands.Services;

namespace Demands.Application.View
{
    /// <summary>
    /// A message is visible to the current profile when it is addressed to its employee, its
    /// appointment or the org units of the appointment, or was sent by it.
    /// </summary>
    public class DiscussionService(IUserService userService) : IDiscussionService
    {
        public int Count(DocumentDetails details)
        {
            return GetAccessible(details).Count();
        }

        public int CountOfUnread(DocumentDetails details)
        {
            var employeeId = userService.User.Profile.Employee.Id;

            return GetAccessible(details)
                .Where(x => x.SenderProfile?.Employee.Id != employeeId)
                .Count(x => x.ReadersEmployees.All(e => e.Id != employeeId));
        }

        public int CountOfAttachments(DocumentDetails details)
        {
            return GetAccessible(details).Sum(x => x.AttachmentsCount);
        }

        public IEnumerable<DiscussionMessageInfo> GetAccessible(DocumentDetails details)
        {
            var profile = userService.User.Profile;
            var appointment = profile.Appointment;
            var scope = new[] { profile.Employee.Id, profile.RealEmployee.Id, appointment.Id, appointment.OrgUnit?.Id, appointment.OperationOrgUnit?.Id }
                .OfType<Guid>()
                .Distinct()
                .ToList();

            return details.Discussion.Where(x => x.IsAccessibleTo(scope));
        }
    }
}
