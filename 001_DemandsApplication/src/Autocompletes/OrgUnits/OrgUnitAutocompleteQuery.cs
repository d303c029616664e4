/*
 * Narrows the entity autocomplete to org units. Term queries go to the org structure search, id
 * lookups go straight to the org unit service, and results keep the search's order. Items are
 * marked unavailable by their own id or by their boss's appointment id. When org groups are
 * enabled, each becomes a group of its member units.
 */
using Demands.Common;
using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Application.View.DTO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Threading;

namespace Demands.Application.Autocompletes.OrgUnits
{
    public abstract class OrgUnitAutocompleteQuery : EntityAutocompleteQuery<OrgUnit>
    {
        protected IOrgUnitService OrgUnitService { get { return Service<IOrgUnitService>.GetInstance(); } }
        protected IOrgStructureSearchService OrgStructureSearch { get { return Service<IOrgStructureSearchService>.GetInstance(); } }

        public List<Guid> ChiefAppointmentIdsToRemove { get; set; } = new List<Guid>();

        protected override Task<List<AutocompleteItem<OrgUnit>>> GetItems(IEnumerable<Guid> itemsIds, CancellationToken ct)
        {
            // Loads by id directly instead of filtering search results, so any listed unit is
            // found whatever the term.
            return OrgUnitService
                .Get(itemsIds)
                .Select(x => x.ToAutocompleteItem())
                .ToList()
                .AsTask();
        }

        protected override async Task<List<AutocompleteItem<OrgUnit>>> GetSourceItemsAsync(CancellationToken ct)
        {
            // The search itself applies the term, which is why ApplyTermToEntity returns the query
            // unchanged.
            return (await OrgStructureSearch.SearchOrgUnits(Term, null))
                .Select(x => x.ToAutocompleteItem())
                .ToList();
        }

        protected override IEnumerable<AutocompleteItem<OrgUnit>> ApplyTermToEntity(IEnumerable<AutocompleteItem<OrgUnit>> query)
        {
            return query;
        }

        protected override IOrderedEnumerable<AutocompleteItem<OrgUnit>> ApplyOrder(IEnumerable<AutocompleteItem<OrgUnit>> query)
        {
            // A constant key keeps the order the search returned, since OrderBy is stable.
            return query.OrderBy(x => 1);
        }

        protected override object Convert(OrgUnit entity)
        {
            return entity.ToViewDTO();
        }

        protected override void SetUnavailable(ICollection<AutocompleteItem<OrgUnit>> items)
        {
            base.SetUnavailable(items);
            // HasBoss is tested first, so BossAppointment is read only when a boss exists; a null
            // ChiefAppointmentIdsToRemove marks nothing.
            items
                .Where(item => item.Value.HasBoss && (ChiefAppointmentIdsToRemove?.Contains(item.Value.BossAppointment.Id) ?? false))
                .ForEach(x => x.SetUnavailable("Уже выбран"));
        }

        protected override List<AutocompleteGroup<OrgUnit>> GetSourceGroups()
        {
            // Empty when org groups are disabled; otherwise there is one group per org group,
            // holding the org units of its composition.
            return GetOrgGroups()
                .Select(x => new AutocompleteGroup<OrgUnit> { Title = x.Name, Subtitle = x.Description, Items = OrgGroupService.GetComposition(x).OrgUnits.Select(o => o.ToAutocompleteItem()).ToList() })
                .ToList();
        }
    }
}
