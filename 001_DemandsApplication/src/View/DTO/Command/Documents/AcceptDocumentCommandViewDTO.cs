/*
 * Accept command for a document, carrying the approval slot, a comment, procuration data, digital
 * signature fields and suggested comments, plus optional nested command DTOs for follow-up
 * actions.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using System;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class AcceptDocumentCommandViewDTO : DocumentCommandViewDTO<AcceptDocumentCommand>, IHaveComment
    {
        public ApprovementSlotViewDTO Slot { get; set; }

        public string Comment { get; set; }

        public ProcurationInfoViewDTO Procuration { get; set; }

        public string DigitalSerialNumber { get; set; }

        public string DigitalSignature { get; set; }

        public Guid? DigitallySignedFileId { get; set; }

        public bool DigitalSignatureRequired { get; set; }

        public string[] SuggestedComments { get; set; }

        /// <summary>
        /// The nested command DTOs are not set in the constructor, so each stays null unless
        /// assigned.
        /// </summary>
        public SetResponsiblesDocumentCommandViewDTO SetResponsiblesCommand { get; set; }

        public TakeInWorkDocumentCommandViewDTO TakeInWorkCommand { get; set; }

        public AddToControlDocumentCommandViewDTO AddToControlCommand { get; set; }

        public AcceptDocumentCommandViewDTO() : base()
        {
            // Starts as an empty array so suggestions can be enumerated without a null check,
            // though the setter can still assign null.
            SuggestedComments = Array.Empty<string>();
        }
    }
}
