using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// No member has the value 2. Keep the numbers fixed when adding or moving members.
/// </summary>
public enum ImplementationState
{
    [Display(Name = "Ожидание исполнения")]
    NotStarted = 0,

    [Display(Name = "В процессе исполнения")]
    Started = 1,

    [Display(Name = "Исполнено")]
    Implemented = 3,

    [Display(Name = "Отказано в исполнении")]
    Refused = 4,

    [Display(Name = "Исполнение отменено")]
    Revoked = 5,

    /// <summary>
    /// Pending is 6, the highest value, though its label reads close to Started.
    /// </summary>
    [Display(Name = "На исполнении")]
    Pending = 6,

    // Aliases: names other parts use for the members above (same values).
    [Display(Name = "Ожидание исполнения")]
    None = NotStarted, // read by TakeInWork/BackToWork: a slot nobody has taken yet
    [Display(Name = "Ожидание исполнения")]
    Empty = NotStarted, // read by DiffSnapshotGenerator
    [Display(Name = "Ожидание исполнения")]
    Draft = NotStarted, // read by SaveDocument note
    [Display(Name = "Ожидание исполнения")]
    Undefined = NotStarted, // read by the delegation autocomplete
    [Display(Name = "Ожидание исполнения")]
    NotSet = NotStarted, // returned by GetDetails when no task state applies
    [Display(Name = "Ожидание исполнения")]
    New = NotStarted, // read by the delegation autocomplete
    [Display(Name = "Ожидание исполнения")]
    Assigned = NotStarted, // set as the default state of a delegation that need not wait (DocumentTypeExtensions)
    [Display(Name = "Ожидание исполнения")]
    Appointed = Pending, // read by TakeInWorkResponsibility: the delegation waits to be taken in work (its pending ones)
    [Display(Name = "Ожидание исполнения")]
    InProcess = NotStarted, // read by EndImplementation: a next slot that has not started
    [Display(Name = "Ожидание исполнения")]
    PendingAssignment = NotStarted, // weight in ImplementationSlotComparer
    [Display(Name = "В процессе исполнения")]
    Executed = Started, // set by TakeInWork
    [Display(Name = "В процессе исполнения")]
    Working = Started, // set by ReturnToWork, read by ResendToApprovement
    [Display(Name = "В процессе исполнения")]
    Created = Started, // set by BackToWork: the work has to be done again
    [Display(Name = "В процессе исполнения")]
    Current = Started, // set by DelegationTransfer for the transferred delegation
    [Display(Name = "В процессе исполнения")]
    Active = Started, // read by SetResponsibles push triggers
    [Display(Name = "В процессе исполнения")]
    OnImplementation = Started, // read by DocumentMiscService: in progress
    [Display(Name = "В процессе исполнения")]
    Verification = Started, // read by DocumentMiscService: in progress
    [Display(Name = "В процессе исполнения")]
    Revision = Started, // read by SetOneselfController
    [Display(Name = "В процессе исполнения")]
    SentToMember = Started, // read by the acquaintance autocomplete
    [Display(Name = "В процессе исполнения")]
    Coordination = Started, // weight in ImplementationSlotComparer
    [Display(Name = "Исполнено")]
    Completed = Implemented, // set by Implement, read by ReturnToWork
    [Display(Name = "Исполнено")]
    Implementing = Implemented, // set by Verify when it signs off an unsigned slot
    [Display(Name = "Исполнено")]
    Finished = Implemented, // read by StartImplementation: previous slots done
    [Display(Name = "Исполнено")]
    Accepted = Implemented, // returned by GetDetails for a done task
    [Display(Name = "Исполнено")]
    AcquittedWithObservations = Implemented, // read by DocumentMiscService: completed delegations
    [Display(Name = "Отказано в исполнении")]
    Reject = Refused, // set by StartImplementation when the parent approval was refused
    [Display(Name = "Отказано в исполнении")]
    NotImplemented = Refused, // read by EndImplementation
    [Display(Name = "Отказано в исполнении")]
    Rejected = Refused, // read by GetDetails, auto delegation and EditImplementationSlot
    [Display(Name = "Исполнение отменено")]
    Canceled = Revoked, // returned by GetDetails for a cancelled task
    [Display(Name = "Исполнение отменено")]
    Skipped = Revoked, // weight in ImplementationSlotComparer
    [Display(Name = "На исполнении")]
    PendingSigning = Pending, // set by StartImplementation: the slot waits for signing
    [Display(Name = "На исполнении")]
    OnSigning = Pending, // set by StartImplementation for a delegation copied while waiting
    [Display(Name = "На исполнении")]
    WaitedForResponse = Pending, // returned by GetDetails
    [Display(Name = "На исполнении")]
    AdditionalCoordination = Pending // weight in ImplementationSlotComparer
}
