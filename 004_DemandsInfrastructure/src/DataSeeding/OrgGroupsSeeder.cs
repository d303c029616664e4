/*
 * Seeds organization groups: seeds are queued with Add, and Seed walks the queue once. A group
 * that does not exist yet is created with components built from its seed. An existing group is
 * rewritten only when its seed is Dynamic. Each OrgUnit, Appointment and Employee item is resolved
 * to a single search token through the component service. Tokens are grouped by component type and
 * joined with any custom tokens. Editor relations are then added for every seed, and the queue is
 * cleared.
 */
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services;
using Demands.Services.Extensions;
using Microsoft.Extensions.Logging;
using OrgStructure.Search;

namespace Demands.Infrastructure.DataSeeding;

public class OrgGroupsSeeder : ISeeder<OrgGroupsSeeder.OrgGroupSeed>
{
	private readonly IOrgGroupService orgGroupService;
	private readonly IOrgGroupComponentService orgGroupComponentService;
	private readonly IOrgRelationService orgRelationService;
	private readonly ILogger<OrgGroupsSeeder> logger;
	/// <summary>
	/// Queue filled by Add and read twice by Seed, first for groups and then for editors; Seed
	/// empties it at the end.
	/// </summary>
	private readonly List<OrgGroupSeed> _seeds;

	public OrgGroupsSeeder(
		IOrgGroupService orgGroupService,
		IOrgGroupComponentService orgGroupComponentService,
		IOrgRelationService orgRelationService,
		ILogger<OrgGroupsSeeder> logger
	)
	{
		this.orgGroupService = orgGroupService;
		this.orgGroupComponentService = orgGroupComponentService;
		this.orgRelationService = orgRelationService;
		this.logger = logger;
		_seeds = [];
	}

	public void Add(OrgGroupSeed seed) => _seeds.Add(seed);

	public void Add(IEnumerable<OrgGroupSeed> seeds) => _seeds.AddRange(seeds);

	public async Task Seed(CancellationToken ct)
	{
		foreach (var orgGroupSeed in _seeds)
		{
			// If it exists, go check if there are any updates
			if (orgGroupService.Exists(orgGroupSeed.OrgGroup.Id))
			{
				logger.LogInformation(
					"Skip seeding existing OrgGroup: {OrgGroupId}",
					orgGroupSeed.OrgGroup.Id
				);

				var storedOrgGroup = orgGroupService.Get(orgGroupSeed.OrgGroup.Id);

				// Components of an existing group are never rebuilt here, and a non-Dynamic seed
				// leaves the stored group unchanged.
				if (orgGroupSeed.OrgGroup.Type == OrgGroupType.Dynamic)
				{
					// Only dynamic groups should be updated, so we can rerun seeds
					storedOrgGroup.Type = OrgGroupType.Dynamic;
					storedOrgGroup.Name = orgGroupSeed.OrgGroup.Name;
					storedOrgGroup.Description = orgGroupSeed.OrgGroup.Description;
					storedOrgGroup.AvailableComponentTypes =
						orgGroupSeed.OrgGroup.AvailableComponentTypes;
					storedOrgGroup.IsDeleted = orgGroupSeed.OrgGroup.IsDeleted;

					await orgGroupService.Edit(storedOrgGroup);
				}

				continue;
			}

			var orgUnitTokens = await GetTokensForItems(orgGroupSeed.OrgUnitItems);
			var appointmentTokens = await GetTokensForItems(orgGroupSeed.AppointmentItems);
			// Union drops pairs that compare equal, so the same token with the same component type
			// is kept once.
			var tokens = orgUnitTokens.Union(appointmentTokens);

			var employeeTokens = await GetTokensForItems(orgGroupSeed.EmployeeItems);
			var seededComponents = tokens.Union(employeeTokens).ToList();

			// Searched and custom tokens are grouped separately by ToComponents and then joined
			// with Union.
			var components = ToComponents(seededComponents).Union(ToComponents(orgGroupSeed.CustomTokens));
			orgGroupSeed.OrgGroup.Components.AddRange(components);

			logger.LogInformation("Seeding OrgGroup: {OrgGroupId}", orgGroupSeed.OrgGroup.Id);
			await orgGroupService.Create(orgGroupSeed.OrgGroup);
		}

		// Editors are set only after every group has been created or edited, and before the queue
		// is cleared, because SetEditors reads the same queue; this also covers seeds whose group
		// already existed.
		await SetEditors();

		_seeds.Clear();
	}

	private async Task SetEditors()
	{
		foreach (var seed in _seeds)
		{
			await AddEditorRelationsIfPossible(seed);
		}
	}

	/// <summary>
	/// For each editor who is not yet an editor of the group, builds an Employee-to-OrgGroup
	/// relation of the OrgGroupEditorId type. It then passes the new relations, possibly none, to
	/// UpdateRelations with an empty second collection.
	/// </summary>
	private async Task AddEditorRelationsIfPossible(OrgGroupSeed seed)
	{
		var relations = new List<IOrgRelation>();
		foreach (var editor in seed.Editors)
		{
			if (!orgRelationService.IsOrgGroupEditor(editor, seed.OrgGroup))
			{
				var relation = new OrgRelation<Employee, OrgGroup>
				{
					Dependent = seed.OrgGroup,
					Type = orgRelationService.GetType(OrgRelationType.OrgGroupEditorId),
					Principle = editor
				};

				relations.Add(relation);
			}
		}

		await orgRelationService.UpdateRelations(relations, Array.Empty<IOrgRelation>());
	}

	/// <summary>
	/// Resolves each item to one token paired with the item's component type; items for which
	/// GetTokenFor returns null are dropped, so the result can be shorter than the input.
	/// </summary>
	private async Task<List<(OrgToken, OrgGroupComponentType)>> GetTokensForItems<T>(
		List<OrgGroupSeedItem<T>> orgUnitItems
	)
		where T : Entity
	{
		var tokens = new List<(OrgToken, OrgGroupComponentType)>();
		foreach (var item in orgUnitItems)
		{
			var token = await GetTokenFor(item.Value, item.ComponentType);
			if (token != null)
			{
				tokens.Add((token, item.ComponentType));
			}
		}

		return tokens;
	}

	/// <summary>
	/// Groups token pairs by component type into one component per type, keeping token order within
	/// a type; for example [(a, X), (b, Y), (c, X)] gives X with [a, c] and Y with [b].
	/// </summary>
	internal static IEnumerable<OrgGroupComponent> ToComponents(
		List<(OrgToken, OrgGroupComponentType)> tokens
	) =>
		tokens
			.GroupBy(x => x.Item2)
			.Select(x => new OrgGroupComponent
			{
				Type = x.Key,
				Tokens = x.Select(g => g.Item1).ToList()
			});

	/// <summary>
	/// Searches by the entity's name: an org unit's DisplayName, an employee's full name, or an
	/// appointment's employee's full name. Returns the first token of the first result, or null
	/// when nothing is found. Several results are logged as an error, but the first is still used.
	/// </summary>
	private async Task<OrgToken?> GetTokenFor(Entity entity, OrgGroupComponentType type)
	{
		var tokens = entity switch
		{
			OrgUnit orgUnit
				=> await orgGroupComponentService.SearchTokens(
					orgUnit.DisplayName,
					type,
					Array.Empty<OrgToken>(),
					new HashSet<string>
					{
						OrgStructureSearchTokens.OrgUnit.OrgUnitAndAncestors,
						OrgStructureSearchTokens.Person.OrgUnitAndAncestors,
						OrgStructureSearchTokens.Appointment.OrgUnitAndAncestors
					}
				),
			Employee employee
				=> await orgGroupComponentService.SearchTokens(
					employee.GetFullName()!,
					type,
					Array.Empty<OrgToken>()
				),
			Appointment appointment
				=> await orgGroupComponentService.SearchTokens(
					appointment.Employee.GetFullName()!,
					type,
					Array.Empty<OrgToken>()
				)
		};

		if (tokens.Count > 1)
		{
			logger.LogError("More than one token found for entity: {Id}", entity.Id);
		}
		else if (tokens.IsEmpty())
		{
			logger.LogError("No token found for entity: {Id}", entity.Id);
		}

		return tokens.FirstOrDefault()?.Tokens?.FirstOrDefault();
	}

	public class OrgGroupSeed
	{
		public required OrgGroup OrgGroup { get; set; }

		public List<Employee> Editors { get; set; } = new();

		public List<OrgGroupSeedItem<OrgUnit>> OrgUnitItems { get; set; } = new();

		public List<OrgGroupSeedItem<Employee>> EmployeeItems { get; set; } = new();

		public List<OrgGroupSeedItem<Appointment>> AppointmentItems { get; set; } = new();

		/// <summary>
		/// Custom tokens skip the search and go straight into components.
		/// </summary>
		public List<(
			OrgToken Token,
			OrgGroupComponentType ComponentType
		)> CustomTokens { get; set; } = new();
	}

	public class OrgGroupSeedItem<T>
		where T : class
	{
		public T Value { get; set; } = null!;
		public OrgGroupComponentType ComponentType { get; set; }
	}
}
