/*
 * Permission error as a DemandsException; the parameterless constructor supplies a fixed default
 * message.
 */
namespace Demands.Services.Exceptions
{
    public class LackPermissionException : DemandsException
    {
        public LackPermissionException(string message)
            : base(message)
        {
        }

        public LackPermissionException()
            : this("Недостаточно прав")
        {
        }
    }
}
