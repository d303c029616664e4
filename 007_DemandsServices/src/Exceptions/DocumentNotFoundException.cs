/*
 * Not-found error for documents with a fixed message; it can be caught as EntityNotFoundException.
 */
namespace Demands.Services.Exceptions
{
    public class DocumentNotFoundException : EntityNotFoundException
    {
        public DocumentNotFoundException()
            : base("Документ не найден")
        {
        }
    }
}
