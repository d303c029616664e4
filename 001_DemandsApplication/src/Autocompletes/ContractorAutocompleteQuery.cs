/*
 * Autocompletes contractors by delegating term matching to the contractor catalog search,
 * excluding the entry whose id equals the root org unit, and returning contractor view DTOs as
 * values.
 */
using System.Linq.Expressions;
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Model.Contractors;
using Demands.Services;

namespace Demands.Application.Autocompletes;

public class ContractorAutocompleteQuery : EntityAutocompleteQuery<Contractor>
{
    protected ICatalogService<Contractor> ContractorService => Service<ICatalogService<Contractor>>.GetInstance();

    protected IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();

    protected override List<AutocompleteItem<Contractor>> GetSourceItems()
    {
        var rootOrgUnit = OrgUnitService.GetRoot();

        // Requests Count + 1 results so the caller can detect that more items exist.
        return ContractorService.Search(Term, Count + 1)
            .Where(x => x.Id != rootOrgUnit.Id)
            .Select(x => x.ToAutocompleteItem())
            .ToList();
    }

    protected override IEnumerable<AutocompleteItem<Contractor>> ApplyTermToEntity(IEnumerable<AutocompleteItem<Contractor>> query)
    {
        // Filtering is already done by the catalog search, so items pass through unchanged.
        return query;
    }

    protected override IOrderedEnumerable<AutocompleteItem<Contractor>> ApplyOrder(IEnumerable<AutocompleteItem<Contractor>> query)
    {
        // A constant key keeps the search service's order, since OrderBy is stable.
        return query.OrderBy(x => 1);
    }

    protected override object Convert(Contractor entity)
    {
        return entity.ToViewDTO();
    }
}
