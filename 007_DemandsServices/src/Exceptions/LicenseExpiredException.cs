/*
 * Licence-expiry error; its only constructor takes the message.
 */
namespace Demands.Services.Exceptions
{
    public class LicenseExpiredException : DemandsException
    {
        public LicenseExpiredException(string message)
            : base(message)
        {
        }
    }
}
