/*
 * Bundles a document with its approvement, acquaintance and implementation signature slot lists
 * and the list types present. The constructor creates every list empty, so callers can add to them
 * without null checks.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO
{
    public class DocumentEmbeddedViewDTO : ViewDTO
    {
        public DocumentViewDTO Document { get; set; }

        public List<BaseSignatureSlotViewDTO> Approvement { get; set; }
        
        public List<BaseSignatureSlotViewDTO> Acquaintance { get; set; }
        
        public List<BaseSignatureSlotViewDTO> Implementation { get; set; }
        
        public List<SignatureSlotListType> SignatureSlotListTypes { get; set; }

        public DocumentEmbeddedViewDTO()
        {
            Approvement = new();
            Acquaintance = new();
            Implementation = new();
            SignatureSlotListTypes = new();
        }
    }
}
