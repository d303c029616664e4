/*
 * Base lookup for picking employees. It draws candidates from the org-structure search and keeps
 * the search's order. Known ids are resolved while skipping fired employees. Org groups are
 * offered as ready-made employee sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Demands.Core.Model.Organization;
using Demands.Application.View.DTO;
using Demands.Common;
using Demands.Core;
using Demands.Services;

namespace Demands.Application.Autocompletes.Employees;

public abstract class EmployeeAutocompleteQuery : EntityAutocompleteQuery<Employee>
{
	protected IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();
	
	protected IOrgStructureSearchService OrgStructureSearch => Service<IOrgStructureSearchService>.GetInstance();

	/// <summary>
	/// Fired employees are dropped, so a stored choice of someone no longer employed does not come
	/// back.
	/// </summary>
	protected override Task<List<AutocompleteItem<Employee>>> GetItems(IEnumerable<Guid> itemsIds,
		CancellationToken ct) => EmployeeService.GetEmployees(itemsIds)
			.Where(x => !x.IsFired).Select(x => x.ToAutocompleteItem()).ToList().AsTask();

	protected override async Task<List<AutocompleteItem<Employee>>> GetSourceItemsAsync(CancellationToken ct) =>
		(await OrgStructureSearch.SearchEmployees(Term))
		.Select(x => x.ToAutocompleteItem()).ToList();

	protected override IEnumerable<AutocompleteItem<Employee>> ApplyTermToEntity(
		IEnumerable<AutocompleteItem<Employee>> query) => query;

	/// <summary>
	/// Every key is the same and OrderBy is stable, so items keep the order the search returned
	/// while the result still has the ordered type the base expects.
	/// </summary>
	protected override IOrderedEnumerable<AutocompleteItem<Employee>> ApplyOrder(
		IEnumerable<AutocompleteItem<Employee>> query) => query.OrderBy(x => 1);

	/// <summary>
	/// Uses the details DTO rather than the plain view DTO.
	/// </summary>
	protected override object Convert(Employee entity) => entity.ToDetailsViewDTO();

	protected override List<AutocompleteGroup<Employee>> GetSourceGroups() => GetOrgGroups()
		.Select(x => new AutocompleteGroup<Employee>()
		{
			Title = x.Name,
			Subtitle = x.Description,
			Items = OrgGroupService.GetComposition(x).Employees.Select(e => e.ToAutocompleteItem()).ToList()
		}).ToList();
}
