/*
 * Edits a single implementation slot of a document. Execute clones the slot into BeforeEditSlot,
 * replaces the slot's task and then sets the deadline, owner and edit time. It resets the slot
 * when the slot was rejected or the implementor changed. CreateBlanks builds one blank per
 * editable slot, prefilled from the slot and its task, and overlays any saved draft for that slot.
 * Validate accepts only slots that GetEditableSlots returns.
 */
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Services.Actions.Documents;

public class EditImplementationSlotDocumentAction : DocumentAction<EditImplementationSlotDocumentCommand>
{
    private IAttachmentService Attachments => Service<IAttachmentService>.GetInstance();

    protected override async Task ExecuteAsync(EditImplementationSlotDocumentCommand args)
    {
        var slot = args.Slot;
        // The clone is taken before any change, so it holds the slot as it was before this edit.
        args.BeforeEditSlot = slot.Clone();

        // The old task is always removed. A new one is created only when the title has visible
        // text, so a title made only of spaces passes Validate's emptiness check but leaves the
        // slot without a task.
        slot.RemoveTask();

        if (!args.Title.IsNullOrWhiteSpace())
        {
            var task = slot.SetTask(args.Title!, false);
            task.Text = args.Text;
            task.Deadline = args.Deadline;
            await Attachments.UpdateAttachments(task.Attachments, args.Attachments);
        }

        // The slot and its new task receive the same deadline.
        slot.Deadline = args.Deadline;
        // Validate has already rejected a null implementor, so the null-forgiving operator holds
        // here.
        slot.Owner = args.Implementor!;
        slot.LastEditTime = SystemTime.Now;

        // In any other case the slot keeps its current progress.
        if (slot.ImplementationState == ImplementationState.Rejected || args.ImplementorWasChanged)
        {
            slot.Reset(false);
        }
    }

    /// <summary>
    /// The checks run in order, and each failure throws a ValidationException with no message. The
    /// slot is checked for null first because the editable-slot check looks it up.
    /// </summary>
    protected override void Validate(EditImplementationSlotDocumentCommand args)
    {
        if (args.Slot == null)
        {
            throw new ValidationException();
        }

        if (!args.Deadline.HasValue)
        {
            throw new ValidationException();
        }

        // Only slots without an initiating receiver slot can be edited; the same rule limits which blanks are
        // offered.
        if (!GetEditableSlots(args.Document).Contains(args.Slot))
        {
            throw new ValidationException();
        }

        if (args.Implementor == null)
        {
            throw new ValidationException();
        }

        if (args.Title.IsNullOrEmpty())
        {
            throw new ValidationException();
        }
    }

    public override List<EditImplementationSlotDocumentCommand> CreateBlanks(Document document, Profile profile,
        DocumentCommandDelegation? delegation = null)
    {
        var drafts = document.GetCommandDrafts<EditImplementationSlotDocumentCommand>(profile);
        var blanks = GetEditableSlots(document)
            .Select(x => new EditImplementationSlotDocumentCommand
            {
                Document = document,
                Profile = profile,
                CommandDelegation = delegation,
                Slot = x,
                Title = x.Task?.Title,
                Text = x.Task?.Text,
                Implementor = x.Owner,
                Deadline = x.Deadline ?? SystemTime.Today,
                Attachments = x.Task?.Attachments?.ToList() ?? new()
            }).ToList();

        foreach (var blank in blanks)
        {
            // A draft is matched by slot Id, and the first match wins. The draft's deadline is not
            // copied, so the blank keeps the slot's deadline.
            var draft = drafts.FirstOrDefault(x => x.Slot.Id == blank.Slot.Id);

            if (draft != null)
            {
                blank.Id = draft.Id;
                blank.Attachments = draft.Attachments;
                blank.Text = draft.Text;
                blank.Title = draft.Title;
                blank.Implementor = draft.Implementor;
            }
        }

        return blanks;
    }

    protected virtual IEnumerable<ImplementationSlot> GetEditableSlots(Document document)
    {
        // A slot that a receiver's approval slot initiated (ParentSlot) follows that slot and is
        // not edited on its own.
        return document.Implementation.Where(x => x.ParentSlot == null);
    }
}
