/*
 * Not-found error for entities. The parameterless form supplies a fixed default message, and
 * DocumentNotFoundException derives from it.
 */
namespace Demands.Services.Exceptions
{
    public class EntityNotFoundException : DemandsException
    {
        public EntityNotFoundException(string message)
            : base(message)
        {
        }

        public EntityNotFoundException()
            : this("Не найдено")
        {
        }
    }
}
