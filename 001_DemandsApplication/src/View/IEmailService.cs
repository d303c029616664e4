namespace Demands.Application.View
{
    /// <summary>
    /// Sends e-mail through the configured SMTP server. Throws ArgumentNullException when the
    /// settings are incomplete and SmtpException when the server fails.
    /// </summary>
    public interface IEmailService
    {
        Task SendMailAsync(string email, string subject, string body);
    }
}
