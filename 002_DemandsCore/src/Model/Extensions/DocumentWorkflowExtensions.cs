using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Extensions;

/// <summary>
/// Document helpers the actions, triggers and views share: slots by state, the approval route,
/// implementation control, command drafts, access and references.
/// </summary>
public static class DocumentWorkflowExtensions
{
    #region Slots by state

    /// <summary>
    /// Approval slots now on approval.
    /// </summary>
    public static List<ApprovementSlot> StartedApprovement(this Document self) =>
        self.Approvement.Where(x => x.ApprovementState == ApprovementState.Started).ToList();

    /// <summary>
    /// Acquaintance slots sent and not yet acquainted.
    /// </summary>
    public static List<AcquaintanceSlot> StartedAcquaintance(this Document self) =>
        self.Acquaintance.Where(x => x.AcquaintanceState == AcquaintanceState.Started).ToList();

    /// <summary>
    /// Implementation slots in work.
    /// </summary>
    public static List<ImplementationSlot> StartedImplementation(this Document self) =>
        self.Implementation.Where(x => x.ImplementationState == ImplementationState.Started).ToList();

    /// <summary>
    /// Implementation slots waiting to be taken into work.
    /// </summary>
    public static List<ImplementationSlot> PendingImplementation(this Document self) =>
        self.Implementation.Where(x => x.ImplementationState == ImplementationState.Pending).ToList();

    /// <summary>
    /// Implementation slots waiting or in work, that is not finished yet.
    /// </summary>
    public static List<ImplementationSlot> PendingAndStartedImplementation(this Document self) =>
        self.Implementation.Where(x => x.IsPendingOrStarted()).ToList();

    /// <summary>
    /// Verification slots in verification or waiting for their implementation to end.
    /// </summary>
    public static List<VerificationSlot> StartedOrPendingVerification(this Document self) =>
        self.Verification
            .Where(x => x.VerificationState == VerificationState.Started || x.VerificationState == VerificationState.Pending)
            .ToList();

    #endregion

    #region Approval route

    /// <summary>
    /// Inner employee slots and the inner chief slot, ordered by step.
    /// </summary>
    public static List<ApprovementSlot> GetInnerApprovementSlots(this Document self) =>
        self.Approvement.Where(x => x.IsInnerApprovingPurpose()).OrderBy(x => x.Order).ToList();

    /// <summary>
    /// Owners of the receiver slots, in step order.
    /// </summary>
    public static List<Appointment> GetReceivers(this Document self) =>
        self.GetReceiverApprovementSlots().Select(x => x.Owner).ToList();

    /// <summary>
    /// Adds a not started approval slot of the given purpose and step.
    /// </summary>
    public static ApprovementSlot AddApprovementSlot(this Document self, Appointment appointment, string purpose, int order)
    {
        var slot = new ApprovementSlot
        {
            Document = self,
            Owner = appointment,
            Purpose = purpose,
            Order = order,
            ApprovementState = ApprovementState.NotStarted
        };
        self.Approvement.Add(slot);
        return slot;
    }

    public static ApprovementSlot AddInnerEmployeeApprovementSlot(this Document self, Appointment appointment, int order) =>
        self.AddApprovementSlot(appointment, ApprovementPurpose.InnerEmployeeApproving, order);

    public static ApprovementSlot AddOuterApprovementSlot(this Document self, Appointment appointment, int order) =>
        self.AddApprovementSlot(appointment, ApprovementPurpose.OuterApproving, order);

    public static ApprovementSlot AddReceiverApprovementSlot(this Document self, Appointment appointment, int order) =>
        self.AddApprovementSlot(appointment, ApprovementPurpose.ReceiverApproving, order);

    /// <summary>
    /// The inner chief step holds one slot: an earlier one is replaced.
    /// </summary>
    public static ApprovementSlot SetInnerChiefApprovementSlot(this Document self, Appointment appointment) =>
        self.SetSingleApprovementSlot(appointment, ApprovementPurpose.InnerChiefApproving);

    /// <summary>
    /// The ratification step holds one slot: an earlier one is replaced.
    /// </summary>
    public static ApprovementSlot SetRatifierApprovementSlot(this Document self, Appointment appointment) =>
        self.SetSingleApprovementSlot(appointment, ApprovementPurpose.Ratification);

    private static ApprovementSlot SetSingleApprovementSlot(this Document self, Appointment appointment, string purpose)
    {
        self.Approvement.RemoveAll(x => x.Purpose == purpose);
        return self.AddApprovementSlot(appointment, purpose, 1);
    }

    /// <summary>
    /// Sends the document to the appointment for acquaintance on behalf of the sender.
    /// </summary>
    public static AcquaintanceSlot AddAcquaintanceSlot(this Document self, Appointment appointment, Appointment sender)
    {
        var slot = new AcquaintanceSlot
        {
            Document = self,
            Owner = appointment,
            Sender = sender,
            AcquaintanceState = AcquaintanceState.Started
        };
        self.Acquaintance.Add(slot);
        return slot;
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Implementation slot of a receiver: its owner implements what the receiver slot approves.
    /// </summary>
    public static ImplementationSlot AddImplementationSlot(this Document self, ApprovementSlot receiverSlot)
    {
        var slot = new ImplementationSlot
        {
            Document = self,
            Owner = receiverSlot.Owner,
            ParentSlot = receiverSlot,
            CreateTime = SystemTime.Now
        };
        self.Implementation.Add(slot);
        return slot;
    }

    /// <summary>
    /// Implementation slot built from an implementor, bound to no receiver approval slot: its task,
    /// deadline and purpose, a control seat for each controller and the verification slot.
    /// </summary>
    public static ImplementationSlot AddImplementationSlotIgnoringPurpose(this Document self, DocumentImplementor implementor)
    {
        var task = implementor.Task;
        var slot = new ImplementationSlot
        {
            Document = self,
            Owner = implementor.Appointment,
            Purpose = implementor.Purpose,
            Deadline = implementor.Deadline,
            Task = task,
            CreateTime = SystemTime.Now
        };
        // The implementor of an existing slot keeps its id, so the rebuilt slot stays the same one.
        if (implementor.Id != Guid.Empty)
            slot.Id = implementor.Id;
        self.Implementation.Add(slot);

        if (task != null)
        {
            if (!self.ImplementationTasks.Contains(task))
                self.ImplementationTasks.Add(task);

            implementor.Controllers
                .Where(x => x != null && !self.HasControlSeat(x, task))
                .ForEach(x => self.AddImplementationControlSeat(x, task));
        }

        if (implementor.Verifier != null)
        {
            var verification = new VerificationSlot
            {
                Document = self,
                Owner = implementor.Verifier,
                ImplementationSlot = slot
            };
            if (implementor.VerifierResponsible != null)
            {
                verification.Delegations.Add(new VerificationDelegation
                {
                    Granter = implementor.Verifier,
                    Signer = implementor.VerifierResponsible,
                    Date = SystemTime.Now,
                    Slot = verification
                });
            }
            self.Verification.Add(verification);
        }

        return slot;
    }

    /// <summary>
    /// Slots whose own task is the given one.
    /// </summary>
    public static List<ImplementationSlot> GetImplementationTaskSlots(this Document self, ImplementationTask task) =>
        self.Implementation.Where(x => x.Task == task).ToList();

    /// <summary>
    /// Delegations of any slot whose task is the given one.
    /// </summary>
    public static List<ImplementationDelegation> GetImplementationTaskDelegations(this Document self, ImplementationTask task) =>
        self.Implementation.SelectMany(x => x.Delegations).Where(x => x.Task == task).ToList();

    #endregion

    #region Control

    /// <summary>
    /// The appointment's seat in the document control, or null.
    /// </summary>
    public static DocumentControlSeat GetControlSeat(this Document self, Appointment appointment) =>
        self.Control.FirstOrDefault(x => x.Supervisor == appointment);

    /// <summary>
    /// Whether the appointment controls the task.
    /// </summary>
    public static bool HasControlSeat(this Document self, Appointment appointment, ImplementationTask task) =>
        task != null && self.ImplementationControl.Any(x => x.Owner == appointment && x.ImplementationTask == task);

    /// <summary>
    /// Whether the appointment controls the slot's task; a slot without a task has no controllers.
    /// </summary>
    public static bool HasControlSeat(this Document self, Appointment appointment, ImplementationSlot slot) =>
        slot != null && self.HasControlSeat(appointment, slot.Task);

    /// <summary>
    /// Control seat the author assigns.
    /// </summary>
    public static ImplementationControlSeat AddImplementationControlSeat(this Document self, Appointment owner, ImplementationTask task) =>
        self.AddImplementationControlSeat(owner, task, ImplementationControlSource.AssignedByAuthor, null);

    /// <summary>
    /// Control seat the appointment takes itself.
    /// </summary>
    public static ImplementationControlSeat AddSelfAssignedImplementationControlSeat(this Document self, Appointment owner, ImplementationTask task) =>
        self.AddImplementationControlSeat(owner, task, ImplementationControlSource.SelfAssigned, null);

    /// <summary>
    /// Control seat granted from another seat, over the same task.
    /// </summary>
    public static ImplementationControlSeat AddDelegatedImplementationControlSeat(this Document self, Appointment owner, ImplementationControlSeat granterSeat) =>
        self.AddImplementationControlSeat(owner, granterSeat.ImplementationTask, ImplementationControlSource.Delegated, granterSeat);

    private static ImplementationControlSeat AddImplementationControlSeat(this Document self, Appointment owner,
        ImplementationTask task, ImplementationControlSource source, ImplementationControlSeat granterSeat)
    {
        var seat = new ImplementationControlSeat
        {
            Owner = owner,
            ImplementationTask = task,
            Source = source,
            GranterSeat = granterSeat,
            CreateTime = SystemTime.Now
        };
        self.ImplementationControl.Add(seat);
        return seat;
    }

    /// <summary>
    /// Removes the seat and every seat granted from it, down the chain; returns the removed seats.
    /// </summary>
    public static List<ImplementationControlSeat> RemoveImplementationControl(this Document self, ImplementationControlSeat seat)
    {
        var removed = new List<ImplementationControlSeat> { seat };
        for (var i = 0; i < removed.Count; i++)
        {
            var granter = removed[i];
            removed.AddRange(self.ImplementationControl.Where(x => x.GranterSeat == granter && !removed.Contains(x)));
        }

        self.ImplementationControl.RemoveAll(removed.Contains);
        return removed;
    }

    #endregion

    #region Drafts and corrections

    /// <summary>
    /// Saved drafts of the command type made by the profile.
    /// </summary>
    public static List<TCommand> GetCommandDrafts<TCommand>(this Document self, Profile profile)
        where TCommand : DocumentCommand =>
        self.CommandDrafts.OfType<TCommand>().Where(x => Equals(x.Profile, profile)).ToList();

    /// <summary>
    /// A document is under correction while an edit draft of it is saved.
    /// </summary>
    public static bool IsCorrected(this Document self) =>
        self.CommandDrafts.OfType<EditDocumentCommand>().Any();

    /// <summary>
    /// Whether the profile holds an edit draft of the document.
    /// </summary>
    public static bool IsCorrectedBy(this Document self, Profile profile) =>
        self.GetCommandDrafts<EditDocumentCommand>(profile).Any();

    /// <summary>
    /// Profiles holding an edit draft of the document, each once.
    /// </summary>
    public static List<Profile> GetEditorProfiles(this Document self) =>
        self.CommandDrafts.OfType<EditDocumentCommand>().Select(x => x.Profile).Where(x => x != null).Distinct().ToList();

    #endregion

    #region Access, references, attachments

    /// <summary>
    /// Access permissions granted to employees (not to org units).
    /// </summary>
    public static List<DocumentAccessPermission> GetEmployeeAccessList(this Document self) =>
        self.AccessList.Where(x => x.ReceiverType == DocumentAccessPermissionReceiverType.Employee && x.ReceiverEmployee != null)
            .ToList();

    /// <summary>
    /// Author and members of every slot list: approval with preapproval, acquaintance,
    /// implementation with delegated org units and groups, verification, empowerment.
    /// </summary>
    public static List<Holder> GetAllListHolders(this Document self)
    {
        var appointments = new List<Appointment> { self.AuthorProfile?.Appointment };
        appointments.AddRange(self.Approvement.SelectMany(x => x.GetMembers()));
        appointments.AddRange(self.Approvement.SelectMany(x => x.Preapprovement).SelectMany(x => x.GetMembers()));
        appointments.AddRange(self.Acquaintance.SelectMany(x => x.GetMembers()));
        appointments.AddRange(self.Implementation.SelectMany(x => x.GetMembers()));
        appointments.AddRange(self.Verification.SelectMany(x => x.GetMembers()));
        appointments.AddRange(self.Empowerment.SelectMany(x => x.GetMembers()));

        var holders = appointments.Where(x => x != null).Select(x => x.AsHolder()).ToList();
        var delegations = self.Implementation.SelectMany(x => x.Delegations).ToList();
        holders.AddRange(delegations.Where(x => x.SignerOrgUnit != null).Select(x => x.SignerOrgUnit!.AsHolder()));
        holders.AddRange(delegations.Where(x => x.SignerOrgGroup != null).Select(x => x.SignerOrgGroup!.AsHolder()));
        return holders.Distinct().ToList();
    }

    /// <summary>
    /// Everyone the document is held by: the author's profile, the slot lists, the access list,
    /// the controllers and the document type.
    /// </summary>
    public static List<Holder> GetHolders(this Document self)
    {
        var holders = self.GetAllListHolders();
        if (self.AuthorProfile != null)
            holders.Add(self.AuthorProfile.AsHolder());
        if (self.Type != null)
            holders.Add(self.Type.AsHolder());
        holders.AddRange(self.AccessList.Select(x => x.ReceiverType == DocumentAccessPermissionReceiverType.Employee
            ? x.ReceiverEmployee?.AsHolder()
            : x.ReceiverOrgUnit?.AsAccessHolder()).Where(x => x != null)!);
        holders.AddRange(self.Control.Where(x => x.Supervisor != null).Select(x => x.Supervisor.AsHolder()));
        holders.AddRange(self.ImplementationControl.Where(x => x.Owner != null).Select(x => x.Owner.AsHolder()));
        return holders.Distinct().ToList();
    }

    /// <summary>
    /// Documents the document's texts link to.
    /// </summary>
    public static List<DocumentInfo> GetReferences(this Document self) =>
        self.Relations.Where(x => x.Type == DocumentRelationType.ReferenceOwner).Select(x => x.Source).ToList();

    /// <summary>
    /// Replaces the linked documents, each once.
    /// </summary>
    public static void SetReferences(this Document self, IEnumerable<DocumentInfo> references)
    {
        self.Relations.RemoveAll(x => x.Type == DocumentRelationType.ReferenceOwner);
        references.Where(x => x != null && x.Id != self.Id).DistinctBy(x => x.Id)
            .ForEach(x => self.Relations.Add(new DocumentRelationInfo
            {
                Type = DocumentRelationType.ReferenceOwner,
                Source = x
            }));
    }

    /// <summary>
    /// The attachment with the id among the document's and its tasks', nested included; null when none.
    /// </summary>
    public static Attachment GetAttachment(this Document self, Guid attachmentId) =>
        self.GetAllAttachments().FirstOrDefault(x => x.Id == attachmentId);

    /// <summary>
    /// The document's attachments (nested included) and, with withDeleted, also those that only
    /// its earlier versions had, as kept in its diff snapshots.
    /// </summary>
    public static IReadOnlyList<Attachment> GetAllAttachments(this Document self, bool withDeleted) =>
        withDeleted
            ? self.GetAllAttachments().Concat(self.DiffSnapshots.SelectMany(x => x.GetAllAttachments())).DistinctBy(x => x.Id).ToList()
            : self.GetAllAttachments();

    /// <summary>
    /// The latest diff snapshot kept for any of the holders: the document as those holders last saw
    /// it before an edit; null when none was kept for them.
    /// </summary>
    public static DocumentDiffSnapshot GetDiffSnapshot(this Document self, IEnumerable<Guid> holderIds)
    {
        var holders = holderIds.ToHashSet();
        return self.DiffSnapshots
            .Where(x => x.HolderIds != null && x.HolderIds.Overlaps(holders))
            .MaxBy(x => x.Version);
    }

    /// <summary>
    /// Scratches on the document page from published scratch lists.
    /// </summary>
    public static List<Scratch> GetDocumentPublishedScratches(this Document self) =>
        self.Scratches.Where(x => x.IsPublished).SelectMany(x => x.GetDocumentScratches()).ToList();

    /// <summary>
    /// Scratches on the attachment from published scratch lists.
    /// </summary>
    public static List<Scratch> GetAttachmentPublishedScratches(this Document self, Guid attachmentId) =>
        self.Scratches.Where(x => x.IsPublished).SelectMany(x => x.GetAttachmentScratches(attachmentId)).ToList();

    #endregion
}
