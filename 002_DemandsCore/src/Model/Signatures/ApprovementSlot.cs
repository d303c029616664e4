/*
 * Approval step of a document. It holds a step number, an approval state, whether a qualified
 * electronic signature is required, its delegations and its preliminary approvals. Read-only
 * consumers see the same lists through IReadOnlyApprovementSlot, typed by the read-only element
 * interfaces.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Слот согласования.
    /// </summary>
    public class ApprovementSlot : SignatureSlot, IReadOnlyApprovementSlot
    {
        /// <summary>
        /// Номер шага.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Состояние согласования.
        /// </summary>
        public ApprovementState ApprovementState { get; set; }

        /// <summary>
        /// Требовать квалифицированную электронную подпись.
        /// </summary>
        public bool DigitalSignatureRequired { get; set; }

        /// <summary>
        /// Делегирования.
        /// </summary>
        public List<ApprovementDelegation> Delegations { get; set; }
        /// <summary>
        /// IReadOnlyList is covariant, so the same List instance is returned without a copy;
        /// holders of the concrete type can still change it.
        /// </summary>
        IReadOnlyList<IReadOnlyApprovementDelegation> IReadOnlyApprovementSlot.Delegations => Delegations;

        /// <summary>
        /// Предварительные согласования.
        /// </summary>
        public List<PreapprovementSlot> Preapprovement { get; set; }
        IReadOnlyList<IReadOnlyPreapprovementSlot> IReadOnlyApprovementSlot.Preapprovement => Preapprovement;
        
        /// <summary>
        /// Shows the purpose followed by the owning appointment, both taken from SignatureSlot.
        /// </summary>
        public override string ToString() => $"{Purpose}: {Owner}";

        /// <summary>
        /// Both lists start empty, so callers can add to them without null checks.
        /// </summary>
        public ApprovementSlot()
        {
            Delegations = new List<ApprovementDelegation>();
            Preapprovement = new List<PreapprovementSlot>();
        }
    }
}
