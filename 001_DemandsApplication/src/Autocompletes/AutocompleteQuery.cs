using System.Collections;
using System.Linq.Expressions;
using Demands.Application.Autocompletes.Extensions;
using Demands.Application.Requests;
using Demands.Request;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.User;
using Demands.Common.Extensions;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Application.Autocompletes
{
    public abstract class AutocompleteQuery<TValue> : IAutocompleteQuery, IRequestDTO
    {
        private string _term;
        public List<Action<IEnumerable<AutocompleteItem<TValue>>>> SetUnavailableActions { get; set; } = new List<Action<IEnumerable<AutocompleteItem<TValue>>>>();

        private RequestPipelineResolver PipelineResolver => Service<RequestPipelineResolver>.GetInstance();

        private IServiceProvider ServiceProvider => Service<IServiceProvider>.GetInstance();

        protected User User => UserService.User;

        protected IUserService UserService => Service<IUserService>.GetInstance();

        protected Profile Profile { get; private set; } = null!;

        public virtual string Type => GetType().Name;

        public string RequestName => Type;

        public Guid ProfileId { get; set; }

        public ProfileViewDTO EmpowermentSenderProfile { get; set; }

        protected bool ShouldRomanizeTerm { get; set; } = true;

        public string Term
        {
            get => _term;
            set
            {
                // A term that parses as a Guid is stored in its canonical form and is never
                // romanized, so id lookups keep their exact value.
                if (Guid.TryParse(value?.Trim(), out Guid guidValue))
                {
                    _term = guidValue.ToString();
                    return;
                }

                // ShouldRomanizeTerm is read at assignment time. A subclass must set it before
                // Term is assigned, or the default true applies.
                _term = ShouldRomanizeTerm ? value?.Trim().Romanize() : value?.Trim();
            }
        }

        protected virtual int Count => 20;

        protected virtual int PresetCount => 20;

        public Task<AutocompleteQueryResult> Execute(CancellationToken ct)
        {
            return Run(null, ct);
        }

        public virtual async Task<AutocompleteQueryResult> Run(Func<TValue, object> convert = null, CancellationToken ct = default)
        {
            // Pipelines are folded around RunInternal in the order the resolver returns them. Each
            // pipeline wraps the one before it, so the last returned runs outermost. The result is
            // null if a pipeline returns something other than AutocompleteQueryResult.
            return await PipelineResolver
                .Get(this)
                .Select(x => (IRequestPipeline)ServiceProvider.GetRequiredService(x))
                .Aggregate(
                    new RequestHandlerDelegate<object>(() => RunInternal(convert, ct)),
                    (next, pipeline) => () => pipeline.HandleAsync(this, next, ct)) () as AutocompleteQueryResult;
        }

        private async Task<object> RunInternal(Func<TValue, object> convert = null, CancellationToken ct = default)
        {
            // An empty or whitespace term is a preset listing and uses PresetCount instead of
            // Count.
            int count = Term.IsNullOrWhiteSpace() ? PresetCount : Count;

            convert = convert ?? Convert;

            // The profile must be set before CanExecute, because overrides may depend on Profile.
            InitializeProfile();

            if (!CanExecute())
                throw new ValidationException();

            await InitializeAsync();

            List<object> items = await GetGroupItems(convert, count);

            // Groups alone already fill the page. Taking count + 1 groups is what lets
            // HasMoreItems come out true, so single items are not fetched at all.
            if (items.Count >= count)
                return new AutocompleteQueryResult { Items = items, HasMoreItems = items.Count > count };

            List<AutocompleteItem<TValue>> autocompleteItems = await GetItems(convert, ct, count);

            // Take one more than the free slots so that an extra item pushes the total past count
            // and sets hasMoreItems. With count 20 and 5 groups, up to 16 items are added, giving
            // 21, so more are reported.
            autocompleteItems.Where(x => x.IsAvailable)
                .Take(count - items.Count + 1)
                .Select(x => Convert(x, convert))
                .ToList()
                .ForEach(items.Add);

            bool hasMoreItems = items.Count > count;
            
            // Unavailable items are shown only when no group and no available item matched, and
            // then never more than count of them, so HasMoreItems is forced to false.
            if (items.IsEmpty())
            {
                autocompleteItems.Where(x => !x.IsAvailable)
                    .Take(count)
                    .Select(x => Convert(x, convert))
                    .ToList()
                    .ForEach(items.Add);

                hasMoreItems = false;
            }
            
            return new AutocompleteQueryResult { Items = items, HasMoreItems = hasMoreItems };
        }

        protected virtual bool CanExecute()
        {
            return true;
        }

        private async Task<List<AutocompleteItem<TValue>>> GetItems(Func<TValue, object> convert, CancellationToken ct, int count)
        {
            InitializeProfile();

            List<AutocompleteItem<TValue>> items = await GetSourceItemsAsync(ct);
            
            if (!Term.IsNullOrWhiteSpace())
            {
                items = ApplyTerm(items).ToList();
            }


            // Unavailability is marked after term filtering, so only the matches are checked.
            // Ordering comes last and sees the final flags.
            await SetUnavailableAsync(items);
            SetUnavailableActions.ForEach(x => x(items));

            items = ApplyOrder(items).ToList();
            return items;
        }

        private async Task<List<object>> GetGroupItems(Func<TValue, object> convert, int count)
        {
            List<AutocompleteGroup<TValue>>  groups = await GetSourceGroupsAsync();
            
            if (!Term.IsNullOrWhiteSpace())
            {
                groups = ApplyTerm(groups).ToList();
            }


            // The group overload removes unavailable items and drops groups that become empty. As
            // a result, the filter below only ever sees groups that still have items.
            await SetUnavailableAsync(groups);
            SetUnavailableActions.ForEach(x => x(groups.SelectMany(g => g.Items)));


            var filtered = groups.Where(x => x.Items.Any(i => i.IsAvailable));

            return ApplyOrder(filtered).Take(count + 1).Select(x => Convert(x, convert)).Cast<object>().ToList();
        }
        
        
        protected virtual Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        protected virtual void SetUnavailable(ICollection<AutocompleteItem<TValue>> items)
        {
        }

        protected virtual Task SetUnavailableAsync(ICollection<AutocompleteItem<TValue>> items)
        {
            SetUnavailable(items);

            return Task.CompletedTask;
        }

        protected virtual async Task SetUnavailableAsync(ICollection<AutocompleteGroup<TValue>> groups)
        {   
            // All group items are marked in one flat call so that the item-level rules run once,
            // not once per group.
            var items = groups.SelectMany(x => x.Items).ToList();
            
            await SetUnavailableAsync(items);

            var removeGroups = new List<AutocompleteGroup<TValue>>();
            foreach (var group in groups)
            {
                group.Items = group.Items.Where(x => x.IsAvailable).ToList();

                if (group.Items.IsEmpty())
                {
                    removeGroups.Add(group);
                }
            }

            // Groups are collected first and removed after the loop, because removing them while
            // enumerating groups would break the foreach.
            groups.RemoveRange(removeGroups);
        }
        

        protected virtual Task<List<AutocompleteItem<TValue>>> GetSourceItemsAsync(CancellationToken ct)
        {
            return Task.FromResult(GetSourceItems());
        }

        protected virtual List<AutocompleteItem<TValue>> GetSourceItems()
        {
            return Enumerable.Empty<AutocompleteItem<TValue>>().ToList();
        }
        
        protected virtual Task<List<AutocompleteGroup<TValue>>> GetSourceGroupsAsync()
        {
            return Task.FromResult(GetSourceGroups());
        }

        protected virtual List<AutocompleteGroup<TValue>> GetSourceGroups()
        {
            return Enumerable.Empty<AutocompleteGroup<TValue>>().ToList();
        }
        
        protected virtual IEnumerable<AutocompleteGroup<TValue>> ApplyTerm(IEnumerable<AutocompleteGroup<TValue>> query)
        {
            return query.Where(x => x.Title.Contains(Term, StringComparison.OrdinalIgnoreCase));
        }
        
        protected virtual IOrderedEnumerable<AutocompleteGroup<TValue>> ApplyOrder(IEnumerable<AutocompleteGroup<TValue>> query)
        {
            // Groups are ranked by relevance to the term first, and ties are broken alphabetically
            // by title.
            return query.OrderBy(x => x.Title, new StringRelevanceComparer(_term))
                .ThenBy(x => x.Title);
        }
        
        protected virtual AutocompleteItem<object> Convert(AutocompleteItem<TValue> item, Func<TValue, object> convert)
        {
            return new AutocompleteItem<object>
            {
                Title = item.Title,
                Subtitle = item.Subtitle,
                ImageUrl = item.ImageUrl,
                Value = convert(item.Value),
                IsAvailable = item.IsAvailable,
                Comment = item.Comment
            };
        }

        protected abstract IEnumerable<AutocompleteItem<TValue>> ApplyTerm(IEnumerable<AutocompleteItem<TValue>> query);
        
        protected virtual AutocompleteGroup<object> Convert(AutocompleteGroup<TValue> group, Func<TValue, object> convert)
        {
            return new AutocompleteGroup<object>
            {
                Title = group.Title,
                Subtitle = group.Subtitle,
                Items = group.Items.Select(x => Convert(x, convert)).ToList()
            };
        }
        
        protected abstract IOrderedEnumerable<AutocompleteItem<TValue>> ApplyOrder(IEnumerable<AutocompleteItem<TValue>> query);
        
        protected abstract object Convert(TValue entity);

        /// <summary>
        /// Priority order: an explicit sender profile, then ProfileId, then the user's current
        /// operation profile, then the main profile. A ProfileId not found among the user's
        /// profiles falls back to the main profile, and that choice also becomes the user's
        /// operation profile.
        /// </summary>
        private void InitializeProfile()
        {
            if (EmpowermentSenderProfile != null)
            {
                Profile = EmpowermentSenderProfile.FromViewDTO();
            }
            else if (ProfileId != Guid.Empty)
            {
                var profile = User.AggregatedProfile.Profiles.FirstOrDefault(x => x.Id == ProfileId);

                Profile = profile ?? User.AggregatedProfile.MainProfile;
                
                User.SetOperationProfile(Profile);
            }
            else if (User != null)
            {
                if (User.HasOperationProfile)
                    Profile = User.Profile;
                else
                    Profile = User.AggregatedProfile.MainProfile;
            }
        }
    }
}
