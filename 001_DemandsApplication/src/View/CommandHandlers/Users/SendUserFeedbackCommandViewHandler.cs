using System.Net;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Users;
using Demands.Core.Configurations;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;

namespace Demands.Application.View.CommandHandlers.Users
{
    /// <summary>
    /// Mails the user's feedback, signed with the employee and the post, to every feedback address
    /// of the configuration; with no address configured there is no one to send it to.
    /// </summary>
    public class SendUserFeedbackCommandViewHandler(IEmailService emailService, FeedbackConfiguration configuration, IUserService userService)
        : CommandHandler<SendUserFeedbackCommandViewDTO>
    {
        public override bool CanExecute(Profile profile) => configuration.Emails.Any();

        public override async Task<object> ExecuteAsync(SendUserFeedbackCommandViewDTO request, CancellationToken ct)
        {
            if (string.IsNullOrWhiteSpace(request.Message))
                throw new ValidationException("Сообщение не может быть пустым");

            var user = userService.User;
            var subject = $"Обратная связь от {user.RealEmployee}";
            var body = $"<p>{WebUtility.HtmlEncode(user.RealEmployee.ToString())}, {WebUtility.HtmlEncode(user.Appointment.PostName)}</p>"
                       + $"<p>{WebUtility.HtmlEncode(request.Message).ReplaceLineEndings("<br/>")}</p>";
            foreach (var email in configuration.Emails)
            {
                await emailService.SendMailAsync(email, subject, body);
            }
            return null;
        }
    }
}
