using System.Net;
using System.Net.Mail;
using Demands.Core.Configurations;

namespace Demands.Application.View;

/// <summary>
/// Sends e-mail with the settings of <see cref="EmailConfiguration"/>: into the pickup directory
/// when one is given, otherwise through the SMTP server. With a white list, only the addresses on
/// it get mail.
/// </summary>
public class EmailService(EmailConfiguration configuration) : IEmailService
{
    public async Task SendMailAsync(string email, string subject, string body)
    {
        ArgumentNullException.ThrowIfNull(configuration.From, nameof(configuration.From));
        if (configuration.WhiteList.Any() && !configuration.WhiteList.Contains(email, StringComparer.OrdinalIgnoreCase))
        {
            return;
        }

        using var message = new MailMessage(configuration.From, email, subject, body) { IsBodyHtml = true };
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
            client.Port = configuration.Port;
            client.EnableSsl = configuration.EnableSsl;
            if (!string.IsNullOrEmpty(configuration.UserName))
            {
                client.Credentials = new NetworkCredential(configuration.UserName, configuration.Password, configuration.Domain);
            }
        }

        await client.SendMailAsync(message);
    }
}
