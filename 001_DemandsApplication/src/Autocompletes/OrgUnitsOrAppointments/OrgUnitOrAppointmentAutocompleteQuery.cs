/*
 * Base autocomplete over the org structure: it searches appointments and org units from the
 * Viewer's position, reloads chosen items by id, and builds one group per org group. Viewer must
 * be assigned before GetSourceItemsAsync runs; the derived class shown does this in
 * InitializeAsync. GetItems keeps only active appointments and org units that are not deleted,
 * while the search results and groups are not filtered this way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services;

namespace Demands.Application.Autocompletes.OrgUnitsOrAppointments
{
    public abstract class OrgUnitOrAppointmentAutocompleteQuery : EntityAutocompleteQuery<Entity>
    {
        /// <summary>
        /// Null until a subclass assigns it; it is passed unchanged to the search.
        /// </summary>
        protected Appointment Viewer;

        protected IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();

        protected IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();

        protected IOrgStructureSearchService OrgStructureSearch => Service<IOrgStructureSearchService>.GetInstance();

        protected override Task<List<AutocompleteItem<Entity>>> GetItems(IEnumerable<Guid> itemsIds,
            CancellationToken ct)
        {
            // Materialized once because the same ids go to two services.
            var ids = itemsIds.ToArray();
            var appointments = AppointmentService.Get(ids)
                .Where(x => x.IsActive)
                .Select(x => x.ToEntityAutocompleteItem())
                .ToList();

            // Org units come first; Union drops any item equal to one already present.
            var result = OrgUnitService.Get(ids)
                .Where(x => !x.IsDeleted)
                .Select(x => x.ToEntityAutocompleteItem())
                .ToList()
                .Union(appointments);
            return result.ToList().AsTask();
        }

        /// <summary>
        /// Term is already handed to the search service in GetSourceItemsAsync, so items pass
        /// through unfiltered here.
        /// </summary>
        protected override IEnumerable<AutocompleteItem<Entity>> ApplyTermToEntity(
            IEnumerable<AutocompleteItem<Entity>> query)
        {
            return query;
        }

        protected override IOrderedEnumerable<AutocompleteItem<Entity>> ApplyOrder(
            IEnumerable<AutocompleteItem<Entity>> query)
        {
            // Descending on 1 and 0 puts appointments before org units; an org group or any other
            // type throws once the ordering is enumerated.
            return query.OrderByDescending(x => x.Value switch
            {
                Appointment => 1,
                OrgUnit => 0,
                _ => throw new InvalidOperationException("Wrong type of Entity :" + x.Value.GetType().FullName)
            });
        }

        protected override async Task<List<AutocompleteItem<Entity>>> GetSourceItemsAsync(CancellationToken ct)
        {
            // Any search result that is neither an appointment nor an org unit raises
            // ArgumentOutOfRangeException.
            return (await OrgStructureSearch.SearchOrgUnitsOrAppointments(Term, Viewer))
                .Select(x => (x switch
                {
                    Appointment a => a.ToEntityAutocompleteItem(),
                    OrgUnit ou => ou.ToEntityAutocompleteItem(),
                    _ => throw new ArgumentOutOfRangeException()
                })).ToList();
        }

        /// <summary>
        /// Each group's items are the org group composition's appointments followed by its org
        /// units, merged by Union, with no active or deleted filter.
        /// </summary>
        protected override List<AutocompleteGroup<Entity>> GetSourceGroups()
        {
            return GetOrgGroups()
                .Select(x =>
                {
                    var composition = OrgGroupService.GetComposition(x);
                    return new AutocompleteGroup<Entity>
                    {
                        Title = x.Name,
                        Subtitle = x.Description,
                        Items = composition.Appointments.Select(a => a.ToEntityAutocompleteItem())
                            .Union(composition.OrgUnits.Select(o => o.ToEntityAutocompleteItem()))
                            .ToList()
                    };
                })
                .ToList();
        }
    }
}
