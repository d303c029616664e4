/*
 * Carries a validation message and, optionally, the id and number of a related document. The
 * constructor requires the message; the links are set afterwards.
 */
using System;

namespace Demands.Application.View.DTO
{
    public class ValidationResultViewDTO
    {
        public string Message { get; set; }
        
        public Guid? LinkedDocumentId { get; set; }
        
        public string LinkedDocumentNumber { get; set; }
        
        public ValidationResultViewDTO(string message)
        {
            Message = message;
        }
    }
}
