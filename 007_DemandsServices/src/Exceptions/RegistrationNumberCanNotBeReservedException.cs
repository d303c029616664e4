/*
 * Registration-number reservation error with only a parameterless constructor, so no custom
 * message is set.
 */
namespace Demands.Services.Exceptions
{
    public class RegistrationNumberCanNotBeReservedException : DemandsException
    {
        public RegistrationNumberCanNotBeReservedException()
        {
        }
    }
}
