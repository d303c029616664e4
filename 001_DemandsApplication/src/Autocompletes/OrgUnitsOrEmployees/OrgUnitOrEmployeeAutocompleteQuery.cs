/*
 * Serves autocomplete over employees and org units together. Both the term search and the id
 * lookup drop fired employees and deleted units and wrap the rest as items. When a term is set,
 * each item is scored by how its words overlap the term's words. ApplyOrder then sorts by that
 * score, highest first, while ApplyTermToEntity leaves the query as the search returned it.
 */
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Organization;
using System.Threading;

namespace Demands.Application.Autocompletes.OrgUnitsOrEmployees
{

    public abstract class OrgUnitOrEmployeeAutocompleteQuery : EntityAutocompleteQuery<Entity>
    {
        protected IEmployeeService EmployeeService { get { return Service<IEmployeeService>.GetInstance(); } }
        protected IOrgUnitService OrgUnitService { get { return Service<IOrgUnitService>.GetInstance(); } }
        protected IOrgStructureSearchService OrgStructureSearch { get { return Service<IOrgStructureSearchService>.GetInstance(); } }
        /// <summary>
        /// Passed to the org structure search along with the term.
        /// </summary>
        protected Appointment Viewer;

        protected override Task<List<AutocompleteItem<Entity>>> GetItems(IEnumerable<Guid> itemsIds, CancellationToken ct = default(CancellationToken))
        {
            Guid[] ids = itemsIds.ToArray();
            // Fired employees are left out even when their id was asked for.
            var employees = EmployeeService.GetEmployees(ids).Where(x => !x.IsFired).Select(x => x.ToEntityAutocompleteItem()).ToList();
            // Union also drops items that compare equal, so an entity found in both lists appears
            // once.
            var orgUnits = OrgUnitService
                .Get(ids)
                .Where(x => !x.IsDeleted)
                .Select(x => x.ToEntityAutocompleteItem())
                .ToList()
                .Union(employees)
                .ToList();

            if (!Term.IsNullOrEmpty())
            {
                // Adds to the existing score rather than replacing it, unlike the term search,
                // which assigns the score.
                orgUnits.ForEach(x => x.RelevanceScore += GetRelevanceScore(x));
            }

            return orgUnits.AsTask();
        }

        /// <summary>
        /// Splits on spaces, commas and periods and lowercases each word, so "Dept. 12, North"
        /// becomes "dept", "12" and "north"; null or empty input gives no words.
        /// </summary>
        internal static IEnumerable<string> SplitWords(string str) => !str.IsNullOrEmpty() ? str.Split(new[] { " ", ",", "." }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.ToLowerInvariant()) : Array.Empty<string>();

        protected int GetRelevanceScore(AutocompleteItem<Entity> item)
        {
            var termParts = SplitWords(this.Term).ToHashSet();
            var relevanceScore = 0;
            // Besides the words of the title and subtitle, the whole title and subtitle are added
            // unchanged, so they survive the intersection only if they equal a single lowercased
            // term word.
            var titleParts = SplitWords(item.Title)
                .Union(SplitWords(item.Subtitle))
                .ToList()
                .Union(new[] { item.Title })
                .Union(new[] { item.Subtitle })
                .ToHashSet();
            titleParts.IntersectWith(termParts);
            switch (item.Value)
            {
                case Employee emp:
                    // Each shared word scores its length: with term "ab cd" and title "ab xy",
                    // only "ab" is shared, giving 2.
                    relevanceScore += titleParts.Sum(x => x.Length);
                    // Order is middle, first, last name, so a term inside the last name adds 3,
                    // first name 2, middle name 1. A missing middle name counts as empty; a null
                    // first or last name throws here.
                    List<string> employeeTitleParts = new List<string> { emp.MiddleName?.ToLowerInvariant() ?? string.Empty, emp.FirstName.ToLowerInvariant(), emp.LastName.ToLowerInvariant() };
                    employeeTitleParts.ForEach(x =>
                    {
                        // This is a substring match, so a term word inside a name part still
                        // counts; IndexOf finds the first equal entry, so two identical name parts
                        // both score the earlier position.
                        if (termParts.Any(x.Contains))
                        {
                            var indexInList = employeeTitleParts.IndexOf(x);
                            relevanceScore += indexInList + 1;
                        }
                    });
                    break;
                case OrgUnit org:
                    // Digit-only words weigh three times their length: term "12 dept" against
                    // title "Dept 12" shares "dept" and "12", scoring 4 + 2*3 = 10.
                    relevanceScore += titleParts.Sum(x => x.All(char.IsDigit) ? x.Length * 3 : x.Length);
                    break;
            }

            return relevanceScore;
        }

        protected override IOrderedEnumerable<AutocompleteItem<Entity>> ApplyOrder(IEnumerable<AutocompleteItem<Entity>> query)
        {
            // Items with equal scores keep their source order, since the sort is stable.
            return query.OrderByDescending(x => x.RelevanceScore);
        }
        protected override IEnumerable<AutocompleteItem<Entity>> ApplyTermToEntity(IEnumerable<AutocompleteItem<Entity>> query)
        {
            return query;
        }

        protected override async Task<List<AutocompleteItem<Entity>>> GetSourceItemsAsync(CancellationToken ct)
        {
            // The pattern drops fired employees and deleted org units; any result that is neither
            // an Employee nor an OrgUnit throws ArgumentOutOfRangeException in the switch.
            var sourceItems = (await OrgStructureSearch.SearchOrgUnitsOrEmployees(Term, Viewer))
                .Where(x => x is not Employee { IsFired: true } and not OrgUnit { IsDeleted: true })
                .Select(x => x switch
                {
                    Employee e => e.ToEntityAutocompleteItem(),
                    OrgUnit org => org.ToEntityAutocompleteItem(),
                    _ => throw new ArgumentOutOfRangeException(),
                })
                .ToList();

            if (!Term.IsNullOrEmpty())
            {
                // Assigns the score, replacing any earlier value; with no term, scores are left as
                // the items were created.
                sourceItems.ForEach(x => x.RelevanceScore = GetRelevanceScore(x));
            }

            return sourceItems;
        }
    }
}
