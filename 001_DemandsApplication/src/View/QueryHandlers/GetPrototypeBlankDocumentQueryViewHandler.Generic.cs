/*
 * Builds a new document blank from an existing one of the same type. The profile comes from the
 * prototype's access check, and the type creates a draft for it. FillDocumentBlank copies title,
 * text and a still-future deadline. Only for the type whose id is
 * DemandTypeFactory<Document>.DocumentTypeId does it rebuild the approval route and implementation
 * from the prototype, keeping only approvers the send action still accepts.
 * DocumentRequestViewService then turns the filled blank into its view form, and subclasses may
 * override FillDocumentBlank.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Queries;
using Demands.Common;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Types.Factories;

namespace Demands.Application.View.QueryHandlers;

public abstract class GetPrototypeBlankDocumentQueryViewHandler<TDocument> : DocumentQueryViewHandler<GetPrototypeBlankQueryViewDTO, TDocument>
    where TDocument : Document
{
    private DocumentRequestViewService documentRequestViewService;

    protected GetPrototypeBlankDocumentQueryViewHandler(
        IDocumentService documentService,
        IUserService userService,
        DocumentRequestViewService documentRequestViewService)
        : base(documentService, userService)
    {
        this.documentRequestViewService = documentRequestViewService;
    }

    protected override async Task<object> ExecuteAsync(GetPrototypeBlankQueryViewDTO query, TDocument document, CancellationToken ct)
    {
        var profile = document.GetProfileAndEnsureAccess(User);

        var blankDocument = (TDocument)document.Type.CreateDraft(profile);

        FillDocumentBlank(blankDocument, document, profile);

        return await documentRequestViewService.GetBlankAsync(blankDocument);
    }

    protected virtual void FillDocumentBlank(TDocument blank, TDocument prototype, Profile profile)
    {
        blank.Title = prototype.Title;
        blank.Text = prototype.Text;
        // A deadline of today or earlier, or none at all, leaves the blank without one: a
        // prototype due yesterday gives no deadline, one due next week keeps it.
        blank.Deadline = prototype.Deadline > SystemTime.Today
            ? prototype.Deadline
            : null;

        // Other types return here, so they keep the approval and implementation that CreateDraft
        // gave the blank.
        if (prototype.Type.Id != DemandTypeFactory<Document>.DocumentTypeId)
        {
            return;
        }

        // The draft's own approval is cleared first, so the route below comes only from the
        // prototype's slots plus the chief.
        blank.RemoveApprovement();

        if (blank.Type.SendAction is SendToApprovementDocumentAction sendAction)
        {
            // Slots are replayed by Order; a slot the send action rejects, one that throws
            // ValidationException, or one of any other purpose is skipped, and the rest of the
            // route is still copied.
            foreach (var prototypeApprovementSlot in prototype.Approvement.OrderBy(x => x.Order))
            {
                try
                {
                    string reason;
                    switch (prototypeApprovementSlot.Purpose)
                    {
                        case ApprovementPurpose.OuterApproving:
                            if (!sendAction.ValidateOuterApprover(prototypeApprovementSlot.Owner, profile, out reason))
                            {
                                continue;
                            }

                            blank.AddOuterApprovementSlot(prototypeApprovementSlot.Owner, prototypeApprovementSlot.Order);
                            break;
                        case ApprovementPurpose.Ratification:
                            // The ratifier is checked against the prototype's receiver approvers,
                            // because the blank's receivers may not all be added yet.
                            var receiverApprovers = prototype.GetReceiverApprovementSlots().Select(x => x.Owner).ToList();
                            if (!sendAction.ValidateRatifier(prototypeApprovementSlot.Owner, receiverApprovers, profile, out reason))
                            {
                                continue;
                            }

                            blank.SetRatifierApprovementSlot(prototypeApprovementSlot.Owner);
                            break;
                        case ApprovementPurpose.ReceiverApproving:
                            if (!sendAction.ValidateReceiver(prototypeApprovementSlot.Owner, profile, out reason))
                            {
                                continue;
                            }

                            blank.AddReceiverApprovementSlot(prototypeApprovementSlot.Owner, prototypeApprovementSlot.Order);
                            break;
                        default:
                            continue;
                    }
                }
                catch (ValidationException)
                {
                }
            }

            // For an internal blank the operation unit's boss is preferred, falling back to the
            // org unit's boss.
            if (!profile.Appointment.IsTopManager())
            {
                var chief = blank.IsInternal()
                    ? profile.Appointment.OperationOrgUnit.BossAppointment ?? profile.Appointment.OrgUnit.BossAppointment
                    : profile.Appointment.OrgUnit.BossAppointment;
                blank.SetInnerChiefApprovementSlot(chief);

                // Inner employee approvers are copied only when the chief is someone other than
                // the author's own appointment.
                if (chief != blank.AuthorProfile.Appointment)
                {
                    prototype.GetInnerEmployeesApprovementSlots()
                        .Where(slot => sendAction.ValidateInnerEmployeeApprover(slot.Owner, profile, out _))
                        .ForEach(slot => blank.AddInnerEmployeeApprovementSlot(slot.Owner, slot.Order));
                }
            }
        }

        // Implementation is rebuilt as one implementation slot per receiver approval slot that
        // survived validation.
        blank.RemoveImplementation();
        blank.GetReceiverApprovementSlots().ForEach(x => blank.AddImplementationSlot(x));
    }
}
