/*
 * Builds the shared autocomplete behaviour for entity types. A query either runs the base term
 * search or, when IdsToFilter is set, fetches exactly those ids, marks unavailable ones and
 * converts them with no further pages. A term that parses as a Guid matches by Id, and any other
 * term goes to the subclass's ApplyTermToEntity. Org groups come from the registered providers but
 * are fetched only when a subclass turns EnableOrgGroups on. StringRelevanceComparer ranks strings
 * by where they contain a term.
 */
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Services;
using Demands.Application.View.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using System.Threading;

namespace Demands.Application.Autocompletes
{
    public abstract class EntityAutocompleteQuery<TEntity> : AutocompleteQuery<TEntity>
        where TEntity : Entity
    {

        /// <summary>
        /// Called by ApplyTerm only when Term is not a Guid; subclasses that already filter by term
        /// at the source return the query unchanged.
        /// </summary>
        protected abstract IEnumerable<AutocompleteItem<TEntity>> ApplyTermToEntity(
            IEnumerable<AutocompleteItem<TEntity>> query);
        protected IOrgGroupService OrgGroupService { get { return Service<IOrgGroupService>.GetInstance(); } }
        private static List<IAutocompleteOrgGroupsProvider> AutocompleteOrgGroupsProviders { get { return Service<IAutocompleteOrgGroupsProvider>.GetAllInstances(); } }
        /// <summary>
        /// Ids listed here are marked unavailable rather than removed from the results.
        /// </summary>
        public List<Guid> IdsToRemove { get; set; } = new List<Guid>();

        /// <summary>
        /// Фильтрация по Id
        /// </summary>
        public List<Guid> IdsToFilter { get; set; }
        protected virtual bool EnableOrgGroups { get { return false; } }
        /// <summary>
        /// By default the org groups that the registered providers name.
        /// </summary>
        protected virtual List<Guid> OrgGroupIds => AutocompleteOrgGroupsProviders.SelectMany(x => x.GetDefaultOrgGroupsIds()).Distinct().ToList();

        /// <summary>
        /// A non-null IdsToFilter takes precedence over the term search even when it is empty, and
        /// then the result has no items.
        /// </summary>
        public override Task<AutocompleteQueryResult> Run(Func<TEntity, object> convert = null, CancellationToken ct = default(CancellationToken))
        {
            if (IdsToFilter != null)
            {
                return GetFilteredItems(IdsToFilter, convert, ct);
            }

            return base.Run(convert, ct);
        }

        public async Task<AutocompleteQueryResult> GetFilteredItems(IEnumerable<Guid> itemsIds, Func<TEntity, object> convert = null, CancellationToken ct = default(CancellationToken))
        {
            // Falls back to the class's own Convert when the caller passes none.
            convert = convert ?? Convert;

            var items = await GetItems(itemsIds, ct);
            await SetUnavailableAsync(items);
            var result = items.Select(x => Convert(x, convert)).Cast<object>().ToList();

            // HasMoreItems is false because the whole id list is returned at once.
            return new AutocompleteQueryResult
            {
                HasMoreItems = false,
                Items = result
            };
        }

        protected virtual async Task<List<AutocompleteItem<TEntity>>> GetItems(IEnumerable<Guid> itemsIds, CancellationToken ct = default(CancellationToken))
        {
            Guid[] ids = itemsIds.ToArray();
            // The base lookup loads the term's source items and keeps those whose Id is listed, so
            // an id outside the current search result is not returned; subclasses override this to
            // load by id directly.
            return (await GetSourceItemsAsync(ct)).Where(x => ids.Contains(x.Value.Id)).ToList();
        }

        protected override void SetUnavailable(ICollection<AutocompleteItem<TEntity>> items)
        {
            base.SetUnavailable(items);

            // Runs after the base marking and adds the "Уже выбран" reason to items whose Id is in
            // IdsToRemove.
            items.Where(x => IdsToRemove.Contains(x.Value.Id)).ForEach(x => x.SetUnavailable("Уже выбран"));
        }

        protected sealed override IEnumerable<AutocompleteItem<TEntity>> ApplyTerm(IEnumerable<AutocompleteItem<TEntity>> query)
        {

            Guid guidTerm;

            if (!Guid.TryParse(Term, out guidTerm))
            {
                return this.ApplyTermToEntity(query);
            }

            // A Guid term, such as a pasted id, yields only items whose Id equals it and skips the
            // subclass's text matching.
            return query.Where(x => x.Value.Id == guidTerm);
        }

        protected IReadOnlyCollection<OrgGroup> GetOrgGroups()
        {
            if (!EnableOrgGroups)
            {
                return Array.Empty<OrgGroup>();
            }
            // Makes one OrgGroupService.Get call per id from OrgGroupIds.
            return OrgGroupIds.Select(x => OrgGroupService.Get(x)).ToList();
        }
    }

    public class StringRelevanceComparer : IComparer<string>
    {
        private readonly string _term;

        public StringRelevanceComparer(string term)
        {
            this._term = term;
        }

        /// <summary>
        /// A lower weight sorts first, so an ascending sort puts prefix matches before inner
        /// matches, and those before the rest.
        /// </summary>
        public int Compare(string x, string y) => CalcWeight(x).CompareTo(CalcWeight(y));

        public int CalcWeight(string e)
        {
            // Returns 0 for a case-insensitive prefix, 1 when the term appears anywhere, and 3
            // otherwise or when the value is null or the term empty; with term "ab", "Abc" gets 0,
            // "xAb" gets 1 and "xy" gets 3.
            if (e == null || _term.IsNullOrEmpty()) return 3;
            if (e.StartsWith(_term, StringComparison.OrdinalIgnoreCase)) return 0;
            if (e.ToLower().Contains(_term.ToLower())) return 1;
            return 3;
        }
    }
}
