/*
 * Decides which appointments may receive a document and supplies ready-made receiver groups.
 * SetUnavailable blocks the user's own appointment and everyone except these: managers of GKU and
 * Concern units, active bosses of Company units, and active bosses of units directly under the
 * user's unit. GetSourceGroups builds two groups from the same helpers, restricted to one unit
 * type, and places them before the base groups. GetReceivers is the shared step that turns one
 * unit into its receiving appointments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Core.Model;
using Demands.Core.Model.WellKnown;

namespace Demands.Application.Autocompletes.Appointments
{
    public class DocumentReceiverAutocompleteQuery : AppointmentAutocompleteQuery
    {
        public Guid DocumentTypeId { get; set; }
        protected override bool EnableOrgGroups => true;

        /// <summary>
        /// Only materializes the base result as a list; no filtering is added.
        /// </summary>
        protected override async Task<List<AutocompleteItem<Appointment>>> GetSourceItemsAsync(CancellationToken ct)
        {
            return (await base.GetSourceItemsAsync(ct)).ToList();
        }

        protected override void SetUnavailable(ICollection<AutocompleteItem<Appointment>> items)
        {
            base.SetUnavailable(items);
            var receivers = new List<Appointment>();
            receivers.AddRange(GetExternalReceivers());
            receivers.AddRange(GetInternalReceivers());

            items.Where(x => !receivers.Contains(x.Value)).ForEach(x => x.SetUnavailable("Не является начальником"));
            items.Where(x => x.Value == Profile.Appointment).ForEach(x => x.SetUnavailable("Нельзя отправить самому себе"));
        }

        protected override List<AutocompleteGroup<Appointment>> GetSourceGroups()
        {
            // Union keeps these two groups first and drops any base group equal to one of them by
            // the group type's equality.
            return new List<AutocompleteGroup<Appointment>>
            {
                new AutocompleteGroup<Appointment> {
                    Title = "Все внешние бюро",
                    Items = GetExternalReceiversForGroups("Бюро").Select(x => x.ToAutocompleteItem()).ToList(),
                },
                new AutocompleteGroup<Appointment> {
                    Title = "Все внутренние бюро",
                    Items = GetInternalReceivers("Бюро").Select(x => x.ToAutocompleteItem()).ToList(),
                }
            }.Union(base.GetSourceGroups()).ToList();
        }

        private List<Appointment> GetInternalReceivers(string orgUnitType = null)
        {
            // Keeps only units whose HiLevelOrgUnit is the user's unit. HasBoss is tested before
            // BossAppointment is read.
            var orgUnits = OrgUnitService.GetAll()
                .Where(x => x.HasBoss)
                .Where(x => x.BossAppointment.IsActive)
                .Where(x => x.HiLevelOrgUnit.Id == Profile.Appointment.OrgUnit.Id);

            if (!orgUnitType.IsNullOrEmpty())
            {
                orgUnits = orgUnits.Where(x => x.Type == orgUnitType);
            }

            var orgUnitsAppointments = orgUnits.SelectMany(GetReceivers);

            return orgUnitsAppointments.ToList();
        }

        private List<Appointment> GetExternalReceiversForGroups(string orgUnitType = null)
        {
            var orgUnitsAppointments = GetOrgUnits(orgUnitType).SelectMany(GetReceivers);

            // Two staff positions are dropped, then each employee keeps one appointment, since
            // OrderByDescending on IsMain puts the main one first. For example, an employee with a
            // secondary and a main post appears once, by the main post. With no main post, the
            // first in source order is kept.
            return orgUnitsAppointments
                    .Where(x => x.StaffPositionId != WellKnown.CEOFirstDeputyStaffPositionId)
                    .Where(x => x.StaffPositionId != WellKnown.MilitaryRepresentativeChiefStaffPositionId)
                    .GroupBy(x => x.Employee.Id)
                    .Select(x => x.OrderByDescending(a => a.IsMain).First()).ToList();
        }

        private List<Appointment> GetExternalReceivers()
        {
            // Unlike the group version, no unit type filter, position exclusion or per-employee
            // dedup is applied here.
            var orgUnitsAppointments = GetOrgUnits().SelectMany(GetReceivers);

            return
                orgUnitsAppointments.ToList();
        }

        private List<OrgUnit> GetOrgUnits(string orgUnitType = null)
        {
            var orgUnits = OrgUnitService.GetAll().Where(x => x.Level is OrgUnitLevel.GKU or OrgUnitLevel.Concern or OrgUnitLevel.Company);

            if (!orgUnitType.IsNullOrEmpty())
            {
                orgUnits = orgUnits.Where(x => x.Type == orgUnitType);
            }

            return orgUnits.ToList();
        }

        private List<Appointment> GetReceivers(OrgUnit orgUnit)
        {
            // Concern and GKU units give all their managers regardless of their boss. For other
            // levels, the HasBoss test short-circuits so BossAppointment is never read without a
            // boss, and an inactive boss yields an empty list.
            return orgUnit.Level switch
            {
                OrgUnitLevel.Concern or OrgUnitLevel.GKU => AppointmentService.GetManagers(orgUnit.Id),
                _ when !orgUnit.HasBoss || !orgUnit.BossAppointment.IsActive => new List<Appointment>(),
                _ => new List<Appointment> { orgUnit.BossAppointment }
            };
        }
    }
}
