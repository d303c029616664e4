/*
 * Request to move a deadline. It records the initiating profile, the proposed date, its state, the
 * appointment that decides, a comment and the creation time.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Signatures
{
    public partial class DeadlinePostponement
    {
        public Profile Initiator { get; set; } = null!;
        public DateTime? NewDeadline { get; set; }
        
        public DeadlinePostponementState State { get; set; }
        public Appointment DecisionMaker { get; set; } = null!;
        public string? Comment { get; set; }
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// True only while the request is in the Proposed state and DecisionMaker equals the given
        /// appointment.
        /// </summary>
        public bool IsProposedTo(Appointment appointment) =>
            State == DeadlinePostponementState.Proposed && DecisionMaker == appointment;
    }
}
