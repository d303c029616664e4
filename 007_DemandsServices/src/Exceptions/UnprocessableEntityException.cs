/*
 * DemandsException for an entity that cannot be processed; its only constructor takes the message.
 */
namespace Demands.Services.Exceptions
{
    public class UnprocessableEntityException : DemandsException
    {
        public UnprocessableEntityException(string message)
            : base(message)
        {
        }
    }
}
