/*
 * Execution step of a document, with a deadline, timestamps, state, an optional task, preceding
 * slots, a parent approval slot and delegations. Verification slots are found by scanning the
 * document for slots that point back to this one. Task changes go through the document, and Clone
 * produces a copy whose lists can change independently of the original.
 */
#nullable enable
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Core.Model.Signatures
{
    public class ImplementationSlot : SignatureSlot, IImplementationTask
    {
        public DateTime? Deadline { get; set; }
        
        public DateTime? CreateTime { get; set; }
        
        public DateTime? LastEditTime { get; set; }
        
        public ImplementationState ImplementationState { get; set; }

        public bool AutoImplement { get; set; }

        public ImplementationTask? Task { get; set; }
        
        /// <summary>
        /// Setters are internal, so only this assembly can replace these links; the Clone method
        /// reassigns the lists this way.
        /// </summary>
        public List<ImplementationSlot> PreviousSlots { get; internal set; }
        public ApprovementSlot? ParentSlot { get; internal set; }
        public List<ImplementationDelegation> Delegations { get; internal set; }

        public DeadlinePostponement? DeadlinePostponement { get; set; }

        /// <summary>
        /// The document's verification slots that check this slot (one per verifier).
        /// </summary>
        public IEnumerable<VerificationSlot> Verification => Document.Verification.Where(x => x.ImplementationSlot == this);
        
        /// <summary>
        /// MemberwiseClone copies every field as it is, including Id, Document and Task. Only the
        /// two lists are copied again, so adding to or removing from the clone's lists leaves the
        /// original unchanged, while list elements stay shared.
        /// </summary>
        public ImplementationSlot Clone()
        {
            var clone = (ImplementationSlot)MemberwiseClone();
            clone.PreviousSlots = PreviousSlots.ToList();
            clone.Delegations = Delegations.ToList();
            return clone;
        }

        /// <summary>
        /// Drops the reference first and then asks the document to remove the task if possible. A
        /// slot without a task is left unchanged.
        /// </summary>
        public void RemoveTask()
        {
            var task = Task;
            Task = null;
            if (task != null)
            {
                Document.RemoveImplementationTaskIfPossible(task);
            }
        }

        /// <summary>
        /// A blank title throws InvalidOperationException. Otherwise the task the document adds
        /// becomes this slot's task and is returned.
        /// </summary>
        public ImplementationTask SetTask(string title, bool setNumber = false)
        {
            if (title.IsNullOrWhiteSpace())
            {
                throw new InvalidOperationException();
            }

            return Task = Document.AddImplementationTask(title, setNumber);
        }

        /// <summary>
        /// Both lists start empty, so Clone and callers can copy or add to them without null
        /// checks.
        /// </summary>
        public ImplementationSlot()
        {
            Delegations = new List<ImplementationDelegation>();
            PreviousSlots = new List<ImplementationSlot>();
        }
    }
}
