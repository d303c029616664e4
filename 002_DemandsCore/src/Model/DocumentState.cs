using System.ComponentModel.DataAnnotations;

namespace Demands.Core.Model
{
    /// <summary>
    /// Display names are what users see; Implementing, not Draft, is the zero default.
    /// </summary>
    public enum DocumentState
    {
        /// <summary>
        /// Reordering members changes their numeric values and breaks any stored numeric states.
        /// </summary>
        [Display(Name = "На исполнении")]
        Implementing,

        [Display(Name = "Отклонено")]
        Rejected,

        [Display(Name = "На согласовании")]
        Approving,

        [Display(Name = "Исполнено")]
        Implemented,

        [Display(Name = "Отозвано")]
        Revoked,

        [Display(Name = "Удалено")]
        Deleted,

        [Display(Name = "Отказано в исполнении")]
        RefusedToImplement,

        [Display(Name = "Черновик")]
        Draft,

        [Display(Name = "На редактировании")]
        Editing,

        /// <summary>
        /// Added last, so the earlier numeric values stay unchanged.
        /// </summary>
        [Display(Name = "Согласовано")]
        Approved,

        /// <summary>
        /// The document's own verification, which DownloadDocument refuses; no action here sets them
        /// (the implementation's verification is the slots' VerificationState).
        /// </summary>
        [Display(Name = "На проверке")]
        Verification,

        [Display(Name = "Проверено")]
        Verified,

        // Aliases: names that other parts use for the states above (same values, nothing new stored).
        [Display(Name = "Черновик")]
        New = Draft, // SendToApprovement checks it: a saved, unsent document
        [Display(Name = "Черновик")]
        NewVersion = Draft, // set by Save: the document stays a draft until sent
        [Display(Name = "Черновик")]
        Project = Draft, // read by EditAcquaintanceComment: not yet published
        [Display(Name = "Черновик")]
        Creation = Draft, // read by DiffSnapshotGenerator: no diffs before sending
        [Display(Name = "На согласовании")]
        OnApprovement = Approving, // set by SendToApprovement, checked by EndApprovement
        [Display(Name = "На согласовании")]
        Signing = Approving, // set by RevertAccept/RevertReject: the document goes back on approval
        [Display(Name = "На согласовании")]
        Approval = Approving, // read by EditDocument
        [Display(Name = "На согласовании")]
        Approvement = Approving, // read by deadline checks and SetOneself*
        [Display(Name = "На согласовании")]
        Agreement = Approving, // read by Accept: approvers accept while on approval
        [Display(Name = "На согласовании")]
        OnSign = Approving, // read by DocumentMiscService: approval delegations count
        [Display(Name = "На согласовании")]
        Sent = Approving, // read by EditApprovement: the approval list of a sent document
        [Display(Name = "На согласовании")]
        Concerts = Approving, // read by SetOneself*
        [Display(Name = "На согласовании")]
        ApprovementManagement = Approving, // read by SetOneselfController
        [Display(Name = "На исполнении")]
        Consideration = Implementing, // read by TakeInWorkResponsibility: the document in work
        [Display(Name = "На согласовании")]
        Searching = Approving, // read by DelegateSign: delegating a signature needs a started approval
        [Display(Name = "На согласовании")]
        Working = Approving, // read by GiveBackSign/EscalateSign: signature delegations live on approval
        [Display(Name = "На согласовании")]
        Started = Approving, // read by TakeInWork/SetScratchList: a started approval
        [Display(Name = "На согласовании")]
        ApprovalPaused = Approving, // read by AcquaintanceWithDocument
        [Display(Name = "На согласовании")]
        AwaitingImplementation = Approving, // read by UnsetOneselfResponsible: undoes SetOneselfResponsible, which runs on approval
        [Display(Name = "Согласовано")]
        PendingImplementation = Approved, // StartImplementation checks it; EndApprovement sets Approved
        [Display(Name = "Согласовано")]
        ReadyForRegistration = Approved, // read by DocumentMiscService: approved, before implementation
        [Display(Name = "Согласовано")]
        AwaitingDispatch = Approved, // read by AcquaintanceWithDocument
        [Display(Name = "Согласовано")]
        Registration = Approved, // read by EditErrand
        [Display(Name = "Согласовано")]
        Signed = Approved, // read by GetEditBlank: signed by every approver
        [Display(Name = "Согласовано")]
        Published = Approved, // read by EditAcquaintanceDistribution
        [Display(Name = "На исполнении")]
        OnImplementation = Implementing, // set by StartImplementation, checked by EndImplementation
        [Display(Name = "На исполнении")]
        Created = Implementing, // set by BackToWork: the document is back in work
        [Display(Name = "На исполнении")]
        WorkingOut = Implementing, // set by ReturnToWork: a task is open again
        [Display(Name = "На исполнении")]
        Implementation = Implementing, // read by AcceptDeadlinePostponement/EditErrand
        [Display(Name = "На исполнении")]
        Active = Implementing, // read by ReturnToWorkResponsibility/EditErrand
        [Display(Name = "На исполнении")]
        Actual = Implementing, // read by Request/RejectDeadlinePostponement
        [Display(Name = "На исполнении")]
        InExecution = Implementing, // read by SetDeadline/SetControllers
        [Display(Name = "На исполнении")]
        OnControl = Implementing, // read by SetDeadline/SetControllers
        [Display(Name = "На исполнении")]
        Control = Implementing, // read by ReturnToWork/AcceptDeadlinePostponement
        [Display(Name = "На исполнении")]
        Performing = Implementing, // read by DownloadDocument
        [Display(Name = "На исполнении")]
        InProcess = Implementing, // read by DownloadAttachment
        [Display(Name = "На исполнении")]
        Process = Implementing, // read by SetResponsibles note: already in work
        [Display(Name = "На исполнении")]
        Waiting = Implementing, // read by SetResponsibleExecutor note: already in work
        [Display(Name = "На исполнении")]
        Registered = Implementing, // read by SetAnswer: a registered answer is in work
        [Display(Name = "На исполнении")]
        Registred = Implementing, // read by AcceptDemand note: a registered document is in work
        [Display(Name = "На исполнении")]
        Inbox = Implementing, // read by EditAcquaintanceDistribution
        [Display(Name = "На исполнении")]
        PendingElectronicArchivation = Implementing, // read by deadline checks: deadlines run on approval and implementation
        [Display(Name = "Исполнено")]
        Completed = Implemented, // read by ReturnToWork/BackToWork and others: all tasks done
        [Display(Name = "Отказано в исполнении")]
        Executed = RefusedToImplement, // read by BackToWork: a refused slot reopens the refused document
        [Display(Name = "Исполнено")]
        Execution = Implemented, // read by DocumentMiscService: completed delegations
        [Display(Name = "Исполнено")]
        Finished = Implemented, // read by SetAnswer
        [Display(Name = "Исполнено")]
        Closed = Implemented, // read by DownloadDocument
        [Display(Name = "Исполнено")]
        Completing = Implemented, // read by EditErrand
        [Display(Name = "Отказано в исполнении")]
        NotImplemented = RefusedToImplement, // set by EndImplementation when the slots refused
        [Display(Name = "Отказано в исполнении")]
        Suspended = RefusedToImplement, // read by DownloadAttachment: implementation stopped
        [Display(Name = "Удалено")]
        Removed = Deleted, // read by DocumentExtensions/ProfileExtensions; DeleteDocument sets Deleted
        [Display(Name = "На редактировании")]
        Corrected = Editing, // set by EditDocument on a document already sent
        [Display(Name = "Отозвано")]
        Cancelled = Revoked, // read by BackToCoordination/FinishCoordination; RevokeDocument sets Revoked
        [Display(Name = "Отозвано")]
        Archived = Revoked // read by BackToCoordination: a closed document
    }
}
