/*
 * Sealed not-found error, separate from EntityNotFoundException; the parameterless form uses a
 * fixed message.
 */
namespace Demands.Services.Exceptions
{
    public sealed class NotFoundException : DemandsException
    {
        public NotFoundException(string message)
            : base(message)
        {
        }

        public NotFoundException()
            : this("Не найдено")
        {
        }
    }
}
