using System.Net;
using System.Net.Mail;
using Demands.Core.Configurations;

namespace Demands.Application.View
{
    /// <summary>
    /// Sends e-mail as the <see cref="EmailConfiguration"/> says: into the pickup directory when one
    /// is set (each message a .eml file there), otherwise through the SMTP server. When the white
    /// list is not empty, only its addresses get mail.
    /// </summary>
    public class EmailService(EmailConfiguration configuration) : IEmailService
    {
        public async Task SendMailAsync(string email, string subject, string body)
        {
            ArgumentNullException.ThrowIfNull(email);
            ArgumentNullException.ThrowIfNull(configuration.From, nameof(configuration.From));
            if (configuration.WhiteList.Length > 0 && !configuration.WhiteList.Contains(email, StringComparer.OrdinalIgnoreCase))
                return;

            using var client = new SmtpClient();
            if (!string.IsNullOrEmpty(configuration.PickupDirectoryLocation))
            {
                Directory.CreateDirectory(configuration.PickupDirectoryLocation);
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = Path.GetFullPath(configuration.PickupDirectoryLocation);
            }
            else
            {
                ArgumentNullException.ThrowIfNull(configuration.Host, nameof(configuration.Host));
                client.Host = configuration.Host;
                if (configuration.Port > 0)
                    client.Port = configuration.Port;
                client.EnableSsl = configuration.EnableSsl;
                if (!string.IsNullOrEmpty(configuration.UserName))
                    client.Credentials = new NetworkCredential(configuration.UserName, configuration.Password, configuration.Domain);
            }

            using var message = new MailMessage(configuration.From, email, subject, body) { IsBodyHtml = true };
            await client.SendMailAsync(message);
        }
    }
}
