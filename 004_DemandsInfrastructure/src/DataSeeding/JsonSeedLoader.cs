/*
 * Each Load overload reads and deserializes the whole file anew, then passes one section of it to
 * the matching seeder. The seeders can therefore run in any order, and each sees the file as it is
 * at that moment. Relations are rebuilt by reflection: each end becomes a bare entity of the named
 * type holding only its id. A closed OrgRelation generic over the two ends' runtime types is then
 * filled in, with its relation type taken from the org relation service.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services;

namespace Demands.Infrastructure.DataSeeding;

/// <summary>
/// Reads the seeds from Seed/seed.json beside the program: relation types, org groups with their
/// editors, and relations between org entities named by type and id.
/// </summary>
public class JsonSeedLoader(IOrgRelationService orgRelationService)
	: ISeedLoader<RelationTypeSeeder>, ISeedLoader<OrgGroupsSeeder>, ISeedLoader<RelationSeeder>
{
	public static string DefaultPath => Path.Combine(AppContext.BaseDirectory, "Seed", "seed.json");

	/// <summary>
	/// Property names match case-insensitively, and enums are read from their names written as
	/// strings.
	/// </summary>
	private static readonly JsonSerializerOptions Options = new() { PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } };

	/// <summary>
	/// The file to read; the one that ships with the program by default.
	/// </summary>
	public string FilePath { get; init; } = DefaultPath;

	public async Task Load(RelationTypeSeeder seeder, CancellationToken ct)
	{
		var data = await Read(ct);
		// A missing description becomes an empty string, and the org groups below follow the same
		// rule.
		seeder.Add(data.RelationTypes.Select(x => new RelationTypeSeeder.RelationTypeSeed
		{
			OrgRelationType = new OrgRelationType { Id = x.Id, Name = x.Name, Description = x.Description ?? string.Empty }
		}));
	}

	public async Task Load(OrgGroupsSeeder seeder, CancellationToken ct)
	{
		var data = await Read(ct);
		seeder.Add(data.OrgGroups.Select(x => new OrgGroupsSeeder.OrgGroupSeed
		{
			OrgGroup = new OrgGroup
			{
				Id = x.Id,
				Name = x.Name,
				Description = x.Description ?? string.Empty,
				Type = x.Type,
				AvailableComponentTypes = x.AvailableComponentTypes ?? []
			},
			Editors = (x.EditorIds ?? []).Select(id => new Employee(id)).ToList()
		}));
	}

	public async Task Load(RelationSeeder seeder, CancellationToken ct)
	{
		var data = await Read(ct);
		seeder.Add(data.Relations.Select(x => new RelationSeeder.RelationSeed { OrgRelation = CreateRelation(x) }));
	}

	private IOrgRelation CreateRelation(RelationData data)
	{
		var principle = CreateEntity(data.Principle);
		var dependent = CreateEntity(data.Dependent);
		// The generic arguments are the runtime types of the two ends: an Employee principle with
		// an OrgUnit dependent gives OrgRelation<Employee, OrgUnit>.
		var relationType = typeof(OrgRelation<,>).MakeGenericType(principle.GetType(), dependent.GetType());
		var relation = (Entity)Activator.CreateInstance(relationType)!;
		relation.Id = data.Id;
		// The relation type is fetched from orgRelationService by TypeId at load time. The three
		// properties are found by name on the closed generic type.
		relationType.GetProperty(nameof(OrgRelation<Entity, Entity>.Type))!.SetValue(relation, orgRelationService.GetType(data.TypeId));
		relationType.GetProperty(nameof(OrgRelation<Entity, Entity>.Principle))!.SetValue(relation, principle);
		relationType.GetProperty(nameof(OrgRelation<Entity, Entity>.Dependent))!.SetValue(relation, dependent);
		return (IOrgRelation)relation;
	}

	/// <summary>
	/// An org entity (Employee, Appointment, OrgUnit) known by its id only.
	/// </summary>
	private static Entity CreateEntity(EntityData data)
	{
		// Only type names from OrgUnit's namespace within its assembly resolve. Any other name
		// throws InvalidOperationException naming the unknown type.
		var type = typeof(OrgUnit).Assembly.GetType($"{typeof(OrgUnit).Namespace}.{data.Type}")
			?? throw new InvalidOperationException($"Неизвестный тип сущности в начальных данных: {data.Type}");
		// Activator.CreateInstance needs a public parameterless constructor on the resolved type.
		var entity = (Entity)Activator.CreateInstance(type)!;
		entity.Id = data.Id;
		return entity;
	}

	private async Task<SeedData> Read(CancellationToken ct)
	{
		await using var stream = File.OpenRead(FilePath);
		// A missing file makes File.OpenRead throw. A file holding JSON null gives an empty
		// SeedData, so each Load then adds nothing.
		return await JsonSerializer.DeserializeAsync<SeedData>(stream, Options, ct) ?? new SeedData();
	}

	/// <summary>
	/// The lists default to empty, so a section absent from the JSON loads as nothing.
	/// </summary>
	private class SeedData
	{
		public List<RelationTypeData> RelationTypes { get; set; } = [];
		public List<OrgGroupData> OrgGroups { get; set; } = [];
		public List<RelationData> Relations { get; set; } = [];
	}

	private record OrgGroupData(Guid Id, string Name, string? Description, OrgGroupType Type,
		OrgGroupComponentType[]? AvailableComponentTypes, List<Guid>? EditorIds);

	private record RelationTypeData(Guid Id, string Name, string? Description);

	private record RelationData(Guid Id, Guid TypeId, EntityData Principle, EntityData Dependent);

	private record EntityData(string Type, Guid Id);
}
