using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Extensions;

public static class TaskListItemExtensions
{
    /// <summary>
    /// The tasks of a listed document: one per implementation slot, with its owner as the
    /// responsible, its deadline (the task's when the slot has none), the time it was implemented
    /// and the state of its latest verification.
    /// </summary>
    public static List<TaskListItem> ToTaskListItems(this Document self, DocumentListItem listItem) =>
        self.Implementation.Select(x => new TaskListItem
        {
            Id = x.Id,
            Title = x.Task?.Title,
            Number = x.Task?.Number,
            StartTime = x.StartDate,
            Deadline = x.Deadline ?? x.Task?.Deadline,
            TaskImplementedTime = x.ImplementationState == ImplementationState.Implemented ? x.Signature?.Time : null,
            ImplementationState = x.ImplementationState,
            VerificationState = x.Verification.LastOrDefault()?.VerificationState,
            Responsible = x.Owner,
            RootId = self.Id,
            DocumentListItem = listItem
        }).ToList();
}
