// Stand-in for the outside org-structure service (OrgStructure): instead of calling the service it reads
// the organization from a JSON data file.
using System.Text.Json;
using System.Text.Json.Serialization;
using OrgStructure.Model;
using OrgStructure.Model.OrgGroups;

namespace OrgStructure;

public static class OrgStructureApi
{
	private static readonly object Sync = new();
	private static string? dataFile;
	private static Organization? organization;

	/// <summary>
	/// Path of the organization's JSON file; the host sets it from the configuration
	/// (OrgStructureConfiguration.FakeOrganizationJSONFilePath). Setting it drops the organization read before.
	/// </summary>
	public static string? DataFile
	{
		get => dataFile;
		set
		{
			lock (Sync)
			{
				dataFile = value;
				organization = null;
			}
		}
	}

	/// <summary>
	/// Read from DataFile on the first call; later calls give the same organization, so what callers
	/// add to it (groups, relation types, relations) stays.
	/// </summary>
	public static Organization GetOrganization()
	{
		lock (Sync)
		{
			if (organization is null)
			{
				if (string.IsNullOrEmpty(dataFile))
				{
					throw new InvalidOperationException("OrgStructureApi.DataFile is not set");
				}

				using var stream = File.OpenRead(dataFile);
				organization = OrganizationReader.Read(stream);
			}

			return organization;
		}
	}
}

/// <summary>
/// Reads the data file and links the items by their ids; an id pointing nowhere throws KeyNotFoundException.
/// </summary>
internal static class OrganizationReader
{
	private static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web)
	{
		ReadCommentHandling = JsonCommentHandling.Skip,
		AllowTrailingCommas = true,
		Converters = { new JsonStringEnumConverter() }
	};

	public static Organization Read(Stream json)
	{
		var data = JsonSerializer.Deserialize<OrganizationData>(json, Options)
			?? throw new InvalidDataException("The organization data file is empty");

		var units = data.OrgUnits.ToDictionary(x => x.Id);
		var positions = data.StaffPositions.ToDictionary(x => x.Id);
		foreach (var unit in data.OrgUnits)
		{
			unit.Parent = unit.ParentId is { } parentId ? units[parentId] : null;
			unit.Chief = unit.ChiefId is { } chiefId ? positions[chiefId] : null;
		}

		foreach (var position in data.StaffPositions)
		{
			position.OrgUnit = units[position.OrgUnitId];
			position.Secretaries.AddRange(position.SecretaryIds.Select(x => positions[x]));
		}

		var appointments = new Dictionary<Guid, Appointment>();
		var signatures = new Dictionary<Guid, DigitalSignature>();
		foreach (var person in data.People)
		{
			foreach (var appointment in person.Appointments)
			{
				appointment.Person = person;
				appointment.StaffPosition = positions[appointment.StaffPositionId];
				appointment.StaffPosition.Appointments.Add(appointment);
				appointments.Add(appointment.Id, appointment);
			}

			foreach (var contract in person.EmployeeContracts)
			{
				contract.Appointments.AddRange(contract.AppointmentIds.Select(x => appointments[x]));
			}

			foreach (var signature in person.DigitalSignatures)
			{
				signature.Organization = signature.OrganizationId is { } organizationId ? units[organizationId] : null;
				signatures.Add(signature.Id, signature);
			}
		}

		var people = data.People.ToDictionary(x => x.Id);
		foreach (var procuration in data.Procurations)
		{
			procuration.Granter = people[procuration.GranterId];
			procuration.Proxy = people[procuration.ProxyId];
			procuration.GranterOrganization = units[procuration.GranterOrganizationId];
			procuration.DigitalSignature = procuration.DigitalSignatureId is { } signatureId ? signatures[signatureId] : null;
			procuration.Granter.GranterProcurations.Add(procuration);
		}

		foreach (var substitution in data.Substitutions)
		{
			substitution.Person = people[substitution.PersonId];
			substitution.Appointment = appointments[substitution.AppointmentId];
		}

		var organization = new Organization(
			data.People, data.OrgUnits, data.StaffPositions, data.Procurations,
			data.Substitutions, data.RelationTypes, data.OrgGroups);
		foreach (var relation in data.Relations)
		{
			organization.Relations.Add(new Relation(
				relation.Id,
				organization.RelationTypes[relation.TypeId],
				organization.FindItem(relation.PrincipalId) ?? throw new KeyNotFoundException($"No org item {relation.PrincipalId}"),
				organization.FindItem(relation.DependentId) ?? throw new KeyNotFoundException($"No org item {relation.DependentId}")));
		}

		return organization;
	}

	private class OrganizationData
	{
		public List<OrgUnit> OrgUnits { get; set; } = [];
		public List<StaffPosition> StaffPositions { get; set; } = [];
		public List<Person> People { get; set; } = [];
		public List<Procuration> Procurations { get; set; } = [];
		public List<Substitution> Substitutions { get; set; } = [];
		public List<RelationType> RelationTypes { get; set; } = [];
		public List<RelationData> Relations { get; set; } = [];
		public List<OrgGroup> OrgGroups { get; set; } = [];
	}

	private class RelationData
	{
		public Guid Id { get; set; }
		public Guid TypeId { get; set; }
		public Guid PrincipalId { get; set; }
		public Guid DependentId { get; set; }
	}
}
