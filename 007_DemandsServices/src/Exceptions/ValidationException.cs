/*
 * Validation error thrown by the document action pipeline. It can point to a related document by
 * id and number, and the parameterless form uses a fixed message.
 */
using System;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Exceptions
{
    public class ValidationException : DemandsException
    {
        public ValidationException(string message)
            : base(message)
        {
        }

        public Guid? LinkedDocumentId { get; set; }

        public DocumentNumber LinkedDocumentNumber { get; set; }

        public ValidationException()
            : this("Ошибка валидации")
        {
        }
    }
}
