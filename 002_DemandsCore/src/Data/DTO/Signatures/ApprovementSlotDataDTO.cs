/*
 * Describes an approvement signature slot with an Order number, a nullable purpose, a state, a
 * digital signature flag, its delegations and nested preapprovement slots.
 */
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Signatures
{
    public class ApprovementSlotDataDTO : SignatureSlotDataDTO
    {
        public int Order { get; set; }
        public ApprovementPurpose? Purpose { get; set; }
        public ApprovementState ApprovementState { get; set; }
        public bool DigitalSignatureRequired { get; set; }
        public List<ApprovementDelegationDataDTO> Delegations { get; set; }
        public List<PreapprovementSlotDataDTO> Preapprovement { get; set; }

        /// <summary>
        /// Starts Delegations and Preapprovement as empty lists, so both can be appended to
        /// straight away. Each nested PreapprovementSlotDataDTO also has its own ApprovementSlotId
        /// field.
        /// </summary>
        public ApprovementSlotDataDTO()
        {
            Delegations = new List<ApprovementDelegationDataDTO>();
            Preapprovement = new List<PreapprovementSlotDataDTO>();
        }
    }
}
