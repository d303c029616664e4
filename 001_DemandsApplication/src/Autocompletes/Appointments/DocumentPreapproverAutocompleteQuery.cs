/*
 * Marks appointments the current user may not pick as preapprover for one approval slot of a
 * document, giving each a reason. DocumentId and ApprovementSlotId must be set first, because the
 * document is loaded by id and the slot is looked up in it. After the base rules, it blocks the
 * user's own appointments, the author and current preapprovers of the slot. It also blocks anyone
 * outside the allowed circle, and approvers who have approved or started approving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.Appointments
{
    public class DocumentPreapproverAutocompleteQuery : AppointmentAutocompleteQuery
    {
        private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

        public Guid DocumentId { get; set; }

        public Guid ApprovementSlotId { get; set; }

        protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<Appointment>> items)
        {
            await base.SetUnavailableAsync(items);

            // Takes every appointment of the user's employee, not only the current one, so another
            // post held by the same person is blocked too.
            var ownAppointments = Profile.Appointment.Employee.Appointments.ToList();
            items.Where(x => ownAppointments.Contains(x.Value)).ForEach(x => x.SetUnavailable($"Нельзя назначать себе"));

            var document = await DocumentApi.Get(DocumentId);
            items.Where(x => x.Value == document.AuthorProfile.Appointment).ForEach(x => x.SetUnavailable("Нельзя назначать автора документа"));

            // Single throws if the slot id is absent from the document or occurs more than once.
            var slot = document.Approvement.Single(x => x.Id == ApprovementSlotId);
            // Rejected preapprovals are left out, so their owner can be proposed again.
            var alreadyInPreapprovementAppointments =
                slot.Preapprovement
                    .Where(x => x.PreapprovementState != PreapprovementState.Rejected)
                    .Select(x => x.Owner)
                    .ToList();
            items.Where(x => alreadyInPreapprovementAppointments.Contains(x.Value)).ForEach(x => x.SetUnavailable($"Уже предсогласовано"));

            // Предсогласователем может быть:
            var ownerOrgUnit = Profile.Appointment.OrgUnit;
            var appointments = AppointmentService.GetAllByOrgUnit(ownerOrgUnit.Id); //-своё подразделение
            ownerOrgUnit.GetAncestors().ForEach(x => appointments.AddRange(AppointmentService.GetByOrgUnit(x.Id)));         //-подразделения выше
            // Adds the owners of every slot of the document, including the slot being filled.
            document.Approvement.ForEach(x => appointments.Add(x.Owner));                                                  //-согласующий
            var subordinates = Profile.Appointment.GetSubordinates();
            appointments.AddRange(subordinates);

            // Anything not in the combined list is blocked. Duplicates in the list do no harm,
            // since it is only searched with Contains.
            items.Where(x => !appointments.Contains(x.Value))
                .ForEach(x => x.SetUnavailable("Не является подчинённым, начальником или согласующим"));
            var alreadyApproved =
                document.Approvement.Where(x => x.ApprovementState == ApprovementState.Approved)
                    .Select(x => x.Owner)
                    .ToList();
            items.Where(x => alreadyApproved.Contains(x.Value)).ForEach(x => x.SetUnavailable($"Уже согласовано"));
            var startedApprovement = document.StartedApprovement().Select(x => x.Owner).ToList();
            items.Where(x => startedApprovement.Contains(x.Value)).ForEach(x => x.SetUnavailable($"Уже на согласовании"));
        }
    }
}
