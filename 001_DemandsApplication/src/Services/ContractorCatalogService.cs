using System.Text.Json;
using Demands.Core.Configurations;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Extensions;

namespace Demands.Services
{
    /// <summary>
    /// The contractors' catalog. The outside contractors service (ApiHost) is not to be had here, so
    /// the catalog is the JSON file that <see cref="ContractorConfiguration.FakeContractorsJSONFilePath"/>
    /// names (an array of contractors), read once; without a file the catalog is empty.
    /// </summary>
    public class ContractorCatalogService : ICatalogService<Contractor>
    {
        private readonly Lazy<IReadOnlyDictionary<Guid, Contractor>> _contractors;

        public ContractorCatalogService(ContractorConfiguration configuration)
        {
            _contractors = new(() => Load(configuration.FakeContractorsJSONFilePath));
        }

        public Contractor Get(Guid id) => _contractors.Value.GetValueOrDefault(id);

        /// <summary>
        /// The best matches first (<see cref="ContractorRelevanceComparer"/>); an empty term matches
        /// every contractor.
        /// </summary>
        public IReadOnlyCollection<Contractor> Search(string term, int count) =>
            _contractors.Value.Values
                .Where(x => string.IsNullOrWhiteSpace(term) || x.Matches(term))
                .OrderBy(x => x, new ContractorRelevanceComparer(term))
                .ThenBy(x => x.Name)
                .Take(count)
                .ToList();

        public bool IsNewOrEdited(Contractor model) => Get(model.Id) is not { } stored || !stored.Equals(model);

        private static IReadOnlyDictionary<Guid, Contractor> Load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return new Dictionary<Guid, Contractor>();

            using var stream = File.OpenRead(path);
            return (JsonSerializer.Deserialize<List<Contractor>>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web)) ?? [])
                .ToDictionary(x => x.Id);
        }
    }
}
