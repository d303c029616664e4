/*
 * Edits an existing document from a command and fills a command from a document for the edit form.
 * Edit first copies scalar fields and custom fields onto the document, then updates attachments,
 * rebuilds the approvement slots and finally rebuilds the implementation slots. The order matters
 * because implementation slots are derived from the receiver slots that the approvement step has
 * just recreated. FillBlank runs the mapping the other way, copying the document's fields and
 * slots into the command. The synchronous Execute, Validate and ValidateAsync are sealed
 * pass-throughs, so derived actions customize the edit only through ExecuteAsync and the virtual
 * steps.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services.Attachments;
using Demands.Services.Extensions;

namespace Demands.Services.Actions.Documents;

public abstract class EditBaseDocumentAction<TCommand> : DocumentAction<TCommand> where TCommand : EditBaseDocumentCommand, new()
{
    /// <summary>
    /// Resolved through Service&lt;IAttachmentService&gt;.GetInstance() on every access rather than
    /// held in a field.
    /// </summary>
    protected IAttachmentService Attachments => Service<IAttachmentService>.GetInstance();

    protected sealed override void Execute(TCommand args)
    {
        base.Execute(args);
    }

    protected override async Task ExecuteAsync(TCommand args)
    {
        await Edit(args.Document, args);
    }

    protected virtual async Task Edit(
        Document document,
        TCommand args)
    {
        document.Title = args.Title;
        document.Text = args.Text;
        // Taking .Date drops the time of day, so a deadline at 17:30 is stored as midnight of the
        // same day, and a null deadline stays null.
        document.Deadline = args.Deadline?.Date;
        document.Request = args.Request;
        // A new dictionary is built, so later changes to the command's dictionary do not add or
        // remove entries on the document.
        document.CustomFields = new Dictionary<string, object>(args.CustomFields);
        document.AcquaintanceDistribution = args.AcquaintanceDistribution;
        document.SafeSetSecurityClassification(args.SecurityClassification);

        // EditImplementation must run after EditApprovement, because it reads the receiver slots
        // that EditApprovement recreates.
        await EditAttachments(document, args.Attachments);
        EditApprovement(document, args);
        EditImplementation(document, args);
    }

    protected async Task EditAttachments(Document document, List<Core.Model.Attachment> attachments)
    {
        // Attachments whose Id equals Guid.Empty are filtered out and never reach
        // UpdateAttachments.
        await Attachments.UpdateAttachments(document.Attachments, attachments.Where(x => x.Id != Guid.Empty));
    }

    protected override void FillBlank(TCommand command)
    {
        var document = command.Document;

        FillBlank(command, document);
    }

    protected sealed override void Validate(TCommand args)
    {
        base.Validate(args);
    }

    protected sealed override Task ValidateAsync(TCommand args)
    {
        return base.ValidateAsync(args);
    }

    /// <summary>
    /// The lists and the dictionary are new copies, so editing the blank does not change the
    /// document's collections.
    /// </summary>
    protected virtual void FillBlank(TCommand command, Document document)
    {
        command.Title = document.Title;
        command.Text = document.Text;
        command.Request = document.Request;
        command.Attachments = document.Attachments.ToList();
        command.Deadline = document.Deadline;

        command.SecurityClassification = document.SecurityClassification;

        // A document without a chief slot gives a null approver rather than an exception.
        command.InnerChiefApprover = document.GetInnerChiefApprovementSlot()?.ToDocumentApprover();
        command.AcquaintanceDistribution = document.AcquaintanceDistribution;
        command.InnerEmployeeApprovers = document.GetInnerEmployeesApprovementSlots()
            .Select(x => x.ToDocumentApprover()).ToList();
        command.OuterApprovers = document.GetOuterApprovementSlots().Select(x => x.ToDocumentApprover()).ToList();
        // Like the chief approver, the ratifier slot may be absent, so it is read null-conditionally.
        command.Ratifier = document.GetRatifierApprovementSlot()?.ToDocumentApprover();
        command.Receivers = document.GetReceiverApprovementSlots().Select(x => x.ToDocumentApprover()).ToList();
        command.CustomFields = new Dictionary<string, object>(document.CustomFields);
    }

    /// <summary>
    /// Every approvement slot is removed and the slots are rebuilt in a fixed order: inner
    /// employees, chief, outer approvers, ratifier, then receivers. Distinct relies on the approver
    /// type's equality, so only entries that compare equal are collapsed.
    /// </summary>
    protected virtual void EditApprovement(Document document, EditBaseDocumentCommand args)
    {
        document.RemoveApprovement();

        args.InnerEmployeeApprovers.Distinct().ForEach(x => document.AddInnerEmployeeApprovementSlot(x.Appointment, x.Order));
        if (args.InnerChiefApprover != null)
        {
            document.SetInnerChiefApprovementSlot(args.InnerChiefApprover.Appointment);
        }

        args.OuterApprovers.Distinct().ForEach(x => document.AddOuterApprovementSlot(x.Appointment, x.Order));
        if (args.Ratifier != null)
        {
            document.SetRatifierApprovementSlot(args.Ratifier.Appointment);
        }

        // Receivers do not go through Distinct, so each entry adds a slot, including repeats.
        args.Receivers.ForEach(x => document.AddReceiverApprovementSlot(x.Appointment, x.Order));
    }

    protected virtual void EditImplementation(Document document, EditBaseDocumentCommand args)
    {
        document.RemoveImplementation();

        // Gives one implementation slot for each receiver slot. A document with no receivers ends
        // up with no implementation slots.
        document.GetReceiverApprovementSlots().ForEach(x=> document.AddImplementationSlot(x));
    }
}
