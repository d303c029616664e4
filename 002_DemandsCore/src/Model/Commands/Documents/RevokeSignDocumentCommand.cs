/*
 * Carries the approvement slot whose signing is being revoked and the signature delegations that
 * were withdrawn from it.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public sealed class RevokeSignDocumentCommand : DocumentCommand
    {
        public RevokeSignDocumentCommand() : base()
        {
            // RevokedDelegations starts empty so a handler can append each delegation it
            // withdraws.
            this.RevokedDelegations = new List<ApprovementDelegation>();
        }

        /// <inheritdoc />
        public ApprovementSlot Slot { get; set; }

        /// <summary>
        /// Отозванные делегирования подписи.
        /// </summary>
        public List<ApprovementDelegation> RevokedDelegations { get; set; }
    }
}
