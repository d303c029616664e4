/*
 * Supplies autocomplete suggestions of appointments, org units and org groups when implementation
 * work on a document is delegated, flagging those already implementing and disabling those that
 * may not be chosen. InitializeAsync loads the document and fills _existedImplementorIds, which
 * Convert reads to set IsAlreadyImplementing on each result; if it has not run, nothing is
 * flagged. SetUnavailableAsync loads the document again and applies up to four checks in turn: ids
 * already picked, entities already on the chosen slot, entities outside the granter's
 * subordinates, and org units when the document type forbids them. The granter is found by
 * GetGranter, which climbs undefined child slots to their parent and follows on-behalf-of
 * delegations upward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.View.DTO;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Types;

namespace Demands.Application.Autocompletes.OrgUnitsOrAppointments
{
    // ГШ 607/253 от 15.04.2024 п2.1.1
    public class DocumentDelegationImplementorAutocompleteQuery : OrgUnitOrAppointmentAutocompleteQuery
    {
        /// <summary>
        /// Both services are resolved through Service&lt;T&gt;.GetInstance on every read of the
        /// property; nothing is cached here.
        /// </summary>
        protected IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();
        protected IDocumentTypeProvider DocumentTypes => Service<IDocumentTypeProvider>.GetInstance();

        public Guid DocumentId { get; set; }

        public Guid DocumentTypeId { get; set; }

        /// <summary>
        /// Null means no slot is chosen: InitializeAsync then uses task-less slots,
        /// GetExistedImplementors returns an empty list, and GetPotentialImplementors takes the
        /// viewer's own appointment as granter.
        /// </summary>
        public Guid? ImplementationSlotId { get; set; }

        /// <summary>
        /// Fills exactly one of Appointment, OrgUnit or OrgGroup according to the runtime type; any
        /// other entity type leaves all three null but still gets the flag check.
        /// </summary>
        protected override object Convert(Entity entity)
        {
            var result = new
                Application.View.DTO.Command.Documents.SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO();

            if (entity is Appointment appointment)
            {
                result.Appointment = appointment.ToViewDTO();
            }
            else if (entity is OrgUnit orgUnit)
            {
                result.OrgUnit = orgUnit.ToViewDTO();
            }
            else if (entity is Core.Model.Organization.OrgGroups.OrgGroup orgGroup)
            {
                result.OrgGroup = orgGroup.ToViewDTO();
            }

            // A display marker only; making an item unchosable is done separately in
            // SetUnavailableAsync.
            if (_existedImplementorIds.Contains(entity.Id))
            {
                result.IsAlreadyImplementing = true;
            }

            return result;
        }

        /// <summary>
        /// Starts empty so that Convert still works when InitializeAsync returns early because the
        /// document was not found.
        /// </summary>
        private HashSet<Guid> _existedImplementorIds = new HashSet<Guid>();

        protected override async Task InitializeAsync()
        {
            // Viewer is the base-class field passed to the org-structure search, so suggestions
            // are found from the profile's current appointment.
            Viewer = Profile.Appointment;

            var document = await DocumentApi.Get(DocumentId);
            if (document == null) return;

            // Yields null when ImplementationSlotId is null or matches no slot, leading to the
            // else branch; it throws if two slots share the id.
            var slot = document.Implementation.SingleOrDefault(x => x.Id == ImplementationSlotId);
            var task = slot?.Task;

            if (task != null)
            {
                // With a task, every slot for that task counts, whatever its state; e.g. three
                // slots for one task with two members each give up to six ids.
                var slots = document.Implementation.Where(x => x.Task == task).ToList();

                _existedImplementorIds = slots
                    .SelectMany(x => x.GetMembersIncludingOrgUnits())
                    .Select(x => x.Id)
                    .ToHashSet();
            }
            else
            {
                // Without a task, only New or Assigned slots that also have no task contribute, so
                // members of finished or task-bound slots are not flagged.
                _existedImplementorIds = document.Implementation.Where(x =>
                        x.ImplementationState == ImplementationState.New
                        || x.ImplementationState == ImplementationState.Assigned)
                    .Where(x => x.Task == null)
                    .SelectMany(x => x.GetMembersIncludingOrgUnits())
                    .Select(x => x.Id)
                    .ToHashSet();
            }
        }

        protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<Entity>> items)
        {
            // First check: ids already chosen on the form, including org units whose boss
            // appointment is chosen (see IdsToRemoveContains).
            items.Where(x => IdsToRemoveContains(x.Value))
                .ForEach(x => x.SetUnavailable("Уже выбран"));

            // May be null; GetExistedImplementors and GetPotentialImplementors both handle a null
            // document.
            var document = await DocumentApi.Get(DocumentId);
            var existedSigners = GetExistedImplementors(document);
            items.Where(x => existedSigners.Contains(x.Value))
                .ForEach(x => x.SetUnavailable("Уже выбран на данной части работ"));

            // The document type is used below without a null check.
            var documentType = DocumentTypes.GetType(DocumentTypeId);
            var potentialSigners = GetPotentialImplementors(document);
            // Anything that is not a subordinate of the granter, a boss's operation org unit or a
            // subordinate org unit is disabled.
            items.Where(x => !potentialSigners.Contains(x.Value))
                .ForEach(x => x.SetUnavailable("Не является подчинённым"));

            // ГШ 103/207 от 31.03.2025 п2.1
            if (documentType.DisableImplementationDelegationToOrgUnits)
            {
                items.Where(x => x.Value is OrgUnit)
                    .ForEach(x => x.SetUnavailable("Недоступно для данного типа документов"));
            }
        }

        /// <summary>
        /// Returns the chosen slot's members plus the org units and org groups it was delegated to.
        /// Single throws if the slot id is not in the document.
        /// </summary>
        protected List<Entity> GetExistedImplementors(Document document)
        {
            if (document == null || ImplementationSlotId == null)
            {
                return [];
            }

            var slot = document.Implementation.Single(x => x.Id == ImplementationSlotId.Value);
            // Если является секционером, то существующими исполнителями считаем всех участников ознакомления
            if (slot.ImplementationState == ImplementationState.Undefined
                && slot.ParentSlot != null)
            {
                return slot.ParentSlot.GetMembers().Cast<Entity>().ToList();
            }

            var implementors = new List<Entity>();
            implementors.AddRange(slot.GetMembers());
            slot.Delegations.Where(x => x.IsAssignedToOrgUnit())
                .ForEach(x => implementors.Add(x.SignerOrgUnit));
            slot.Delegations.Where(x => x.IsAssignedToOrgGroup())
                .ForEach(x => implementors.Add(x.SignerOrgGroup));
            return implementors;
        }

        /// <summary>
        /// For ESIGNER profiles, the subordinates of each active appointment of the real employee
        /// are appended, so the list can hold duplicates; it is only used for membership checks.
        /// </summary>
        protected List<Entity> GetPotentialImplementors(Document document)
        {
            var granter = document == null || ImplementationSlotId == null
                ? Profile.Appointment
                : GetGranter(document.Implementation.Single(x => x.Id == ImplementationSlotId), Profile.Appointment);

            var candidates = GetPotentialImplementors(granter);
            if (Profile.Type == ProfileType.ESIGNER)
            {
                Profile.RealEmployee.Appointments
                    .Where(x => x.IsActive)
                    .SelectMany(GetPotentialImplementors)
                    .ForEach(candidates.Add);
            }

            return candidates;
        }

        /// <summary>
        /// Appointments sort first, then org units, then org groups; any other type throws when the
        /// ordering is enumerated.
        /// </summary>
        protected override IOrderedEnumerable<AutocompleteItem<Entity>> ApplyOrder(
            IEnumerable<AutocompleteItem<Entity>> query)
        {
            return query.OrderBy(item => item.Value switch
            {
                Appointment => 0,
                OrgUnit => 1,
                Core.Model.Organization.OrgGroups.OrgGroup => 2,
                _ => throw new InvalidOperationException("Wrong type of Entity :" + item.Value.GetType().FullName)
            });
        }

        /// <summary>
        /// Merges subordinate appointments, the operation org units of the bosses among them, and
        /// the granter's subordinate org units, with duplicates removed by Union.
        /// </summary>
        private List<Entity> GetPotentialImplementors(Appointment granter)
        {
            var employees = granter.GetSubordinates();
            var orgUnits = granter.GetOrgUnitSubordinates();

            return GetSignersWithOrgUnits(employees).Union(orgUnits).ToList();
        }

        /// <summary>
        /// E.g. subordinates A (a boss whose operation org unit is U) and B give [U, A, B].
        /// </summary>
        private List<Entity> GetSignersWithOrgUnits(IEnumerable<Appointment> signers)
        {
            var employees = signers.ToList();
            return employees
                .Where(x => x.IsBoss())
                .Select(x => x.OperationOrgUnit)
                .Cast<Entity>()
                .Union(employees)
                .ToList();
        }

        /// <summary>
        /// If the viewer does not own the slot, the first delegation to the viewer is taken; none
        /// raises ValidationException. While a delegation allows acting on behalf of its granter,
        /// the walk moves to GranterDelegation. The signer of the first delegation that does not
        /// allow it is the granter, and if the chain ends in null, the owner is. E.g. owner O
        /// delegates on-behalf to A, A delegates on-behalf to viewer V: V's delegation leads to
        /// A's, A's leads to null, so O is returned.
        /// </summary>
        private Appointment GetGranter(ImplementationSlot slot, Appointment appointment)
        {
            if (slot.ImplementationState == ImplementationState.Undefined
                && slot.ParentSlot != null)
            {
                return GetGranter(slot.ParentSlot, appointment);
            }

            if (slot.Owner == appointment) return slot.Owner;

            var delegation = slot.GetDelegations(appointment).FirstOrDefault();
            if (delegation == null) throw new ValidationException();
            while (delegation is {AllowDelegateOnBehalfOfGranter: true})
            {
                delegation = delegation.GranterDelegation;
            }

            return delegation != null
                ? delegation.Signer
                : slot.Owner;
        }

        /// <summary>
        /// Same walk for approvement slots, except that each step looks up the delegation given to
        /// the previous granter.
        /// </summary>
        private Appointment GetGranter(ApprovementSlot slot, Appointment appointment)
        {
            if (slot.Owner == appointment) return slot.Owner;

            var delegation = slot.GetDelegation(appointment);
            if (delegation == null) throw new ValidationException();
            while (delegation is {AllowDelegateOnBehalfOfGranter: true})
            {
                delegation = slot.GetDelegation(delegation.Granter);
            }

            return delegation != null
                ? delegation.Signer
                : slot.Owner;
        }

        /// <summary>
        /// Matches entities whose own id is in IdsToRemove, and org units that have a boss whose
        /// appointment id is in IdsToRemove.
        /// </summary>
        protected bool IdsToRemoveContains(Entity entity)
        {
            // ГШ 607/253 от 15.04.2024 п2.1.1
            // ГШ 126/207 от 15.04.2025 п2.2.6
            // ИСКЛЮЧАЕМ выбранных ИСПОЛНИТЕЛЕЙ и руководителей организационно штатных единиц
            // (т.е. пользователей, выполнящих работу в ОСЕ, руководителем которой еще не выбран)
            return IdsToRemove.Contains(entity.Id)
                   || (entity is OrgUnit ou
                       && ou.HasBoss
                       && IdsToRemove.Contains(ou.BossAppointment.Id));
        }
    }
}
