using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Extensions;

public static class TaskListItemExtensions
{
    /// <summary>
    /// The task of an implementation slot of a listed document: its owner as the responsible, its
    /// deadline (the task's when the slot has none), the time it was implemented and the state of
    /// its latest verification.
    /// </summary>
    public static TaskListItem ToTaskListItem(this ImplementationSlot self, DocumentListItem listItem) => new()
    {
        Id = self.Id,
        Title = self.Task?.Title,
        Number = self.Task?.Number,
        StartTime = self.StartDate,
        Deadline = self.Deadline ?? self.Task?.Deadline,
        TaskImplementedTime = self.ImplementationState == ImplementationState.Implemented ? self.Signature?.Time : null,
        ImplementationState = self.ImplementationState,
        VerificationState = self.Verification.LastOrDefault()?.VerificationState,
        Responsible = self.Owner,
        RootId = self.Document.Id,
        DocumentListItem = listItem
    };

    /// <summary>
    /// The task of a delegated responsibility, built as a slot's: its delegate as the responsible
    /// and the deadline it is controlled by.
    /// </summary>
    public static TaskListItem ToTaskListItem(this ImplementationDelegation self, DateTime? deadline, DocumentListItem listItem) => new()
    {
        Id = self.Id,
        Title = self.Task?.Title,
        Number = self.Task?.Number,
        StartTime = self.StartDate,
        Deadline = deadline,
        TaskImplementedTime = self.ImplementationState == ImplementationState.Implemented ? self.Signature?.Time : null,
        ImplementationState = self.ImplementationState,
        Responsible = self.Signer,
        RootId = self.Slot.Document.Id,
        DocumentListItem = listItem
    };
}
