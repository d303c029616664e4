/*
 * Delegation of the execution of an implementation slot. It also acts as a signature slot itself:
 * its Document comes from the parent slot and its Owner is the signer. The performer is an
 * appointment, an org unit or an org group. GranterDelegation can link to another delegation,
 * forming a chain. The task methods store the task locally but create and remove it through the
 * document.
 */
#nullable enable
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Core.Model.Signatures
{
    /// <summary>
    /// Делегирование исполнения.
    /// </summary>
    public class ImplementationDelegation : SignatureDelegation, ISignatureSlot, IReadOnlyImplementationDelegation,
        IImplementationTask
    {
        public bool AllowImplement { get; set; }
        public bool AllowDelegateOnBehalfOfGranter { get; set; }
        public bool AutoImplement { get; set; }

        public ImplementationDelegationReason Reason { get; internal set; }

        /// <summary>
        /// Срок выполнения. Если срок выполнения не указан, то равен сроку документа. Если срок выполнения указан, то 
        /// срок выполнения слота исполнения в шаблоне документа не игнорируется.
        /// </summary>
        public DateTime? Deadline { get; set; }
        
        public ImplementationState ImplementationState { get; set; }

        public ImplementationTask? Task { get; set; }

        public DeadlinePostponement? DeadlinePostponement { get; set; }
        
        /// <summary>
        /// Reads the document from Slot, so Slot must be set before this object is used as an
        /// ISignatureSlot.
        /// </summary>
        Document ISignatureSlot.Document => Slot.Document;

        /// <summary>
        /// Отзыв делегированного исполнения.
        /// </summary>
        public Signature? Signature { get; internal set; }

        /// <summary>
        /// Слот исполнения.
        /// </summary>
        public ImplementationSlot Slot { get; set; } = null!;

        /// <summary>
        /// Делегирование не директором.
        /// </summary>
        public ImplementationDelegation? GranterDelegation { get; set; }
        
        public OrgUnit? SignerOrgUnit { get; set; }
        public OrgGroup? SignerOrgGroup { get; set; }
        
        #region Performer

        /// <summary>
        /// As a signature slot, the owner is the delegated signer, which is null when the work was
        /// delegated to an org unit or org group.
        /// </summary>
        Appointment? ISignatureSlot.Owner => Signer;

        #endregion

        #region IReadOnly

        IReadOnlySignature? IReadOnlyImplementationDelegation.Signature => Signature;

        IReadOnlyImplementationDelegation? IReadOnlyImplementationDelegation.GranterDelegation => GranterDelegation;

        #endregion

        /// <summary>
        /// Clears the field before asking the document to remove the task, so the task is no longer
        /// referenced here even if the document keeps it. With no task this does nothing.
        /// </summary>
        public void RemoveTask()
        {
            var task = Task;
            Task = null;
            if (task != null)
            {
                Slot.Document.RemoveImplementationTaskIfPossible(task);
            }
        }

        /// <summary>
        /// A blank title throws InvalidOperationException. Otherwise the document creates the task,
        /// and it is both stored in Task and returned.
        /// </summary>
        public ImplementationTask SetTask(string title, bool setNumber = false)
        {
            if (title.IsNullOrWhiteSpace())
            {
                throw new InvalidOperationException();
            }
            return Task = Slot.Document.AddImplementationTask(title, setNumber);
        }
        
        /// <summary>
        /// Falls back from signer to org unit to org group; with none set, the text ends after the
        /// arrow.
        /// </summary>
        public override string ToString() => $"{Granter} -> {Signer?.ToString() ?? SignerOrgUnit?.ToString() ?? SignerOrgGroup?.ToString()}";
    }
}
