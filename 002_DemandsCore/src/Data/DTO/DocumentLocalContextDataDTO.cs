/*
 * Pairs a document id and a holder id with a document state and three progress values. It has no
 * base class, and the four status fields are nullable, so any of them may be absent.
 */
using Demands.Core.Model;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO
{
    public class DocumentLocalContextDataDTO
    {
        public Guid DocumentId { get; set; }

        public Guid HolderId { get; set; }

        public DocumentState? DocumentState { get; set; }

        public AcquaintanceProgress? AcquaintanceProgress { get; set; }

        public PreapprovementProgress? PreapprovementProgress { get; set; }

        public ImplementationProgress? ImplementationProgress { get; set; }
    }
}
