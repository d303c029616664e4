// Stand-in for the outside org-structure service (OrgStructure.Model): staff positions, appointments, substitutions.
using System.Text.Json.Serialization;

namespace OrgStructure.Model;

public enum AppointmentType
{
	Permanent,
	Temporal
}

public class StaffPosition : IOrgItem
{
	public Guid Id { get; set; }

	public OrgItemType OrgItemType => OrgItemType.StaffPosition;

	public string? PostName { get; set; }

	public string? Category { get; set; }

	public bool IsManager { get; set; }

	public OrgUnit OrgUnit { get; internal set; } = null!;

	/// <summary>
	/// The appointment now held on the position (a permanent one first), or null when it is vacant.
	/// </summary>
	public Appointment? Appointment => Appointments
		.Where(x => x.IsActive())
		.OrderBy(x => x.Type)
		.FirstOrDefault();

	[JsonInclude]
	internal Guid OrgUnitId { get; set; }

	/// <summary>
	/// Staff positions of this position's secretaries.
	/// </summary>
	[JsonInclude]
	internal List<Guid> SecretaryIds { get; set; } = [];

	internal List<Appointment> Appointments { get; } = [];

	internal List<StaffPosition> Secretaries { get; } = [];

	public List<StaffPosition> GetSecretaries() => [.. Secretaries];
}

public class Appointment : IOrgItem
{
	public Guid Id { get; set; }

	public OrgItemType OrgItemType => OrgItemType.Appointment;

	public string? ExternalId { get; set; }

	public DateTime From { get; set; }

	public DateTime? To { get; set; }

	public AppointmentType Type { get; set; }

	public bool IsLongHours { get; set; }

	public string? TabelNumber { get; set; }

	/// <summary>
	/// Marks the person's main appointment.
	/// </summary>
	public bool IsMain { get; set; }

	public StaffPosition StaffPosition { get; internal set; } = null!;

	public Person Person { get; internal set; } = null!;

	[JsonInclude]
	internal Guid StaffPositionId { get; set; }

	/// <summary>
	/// Held on the given day (today by default): begun and not yet ended.
	/// </summary>
	public bool IsActive(DateTime? date = null)
	{
		var day = (date ?? DateTime.Today).Date;
		return From.Date <= day && (To == null || To.Value.Date >= day);
	}
}

public class Substitution
{
	public Guid Id { get; set; }

	/// <summary>
	/// Who substitutes.
	/// </summary>
	public Person Person { get; internal set; } = null!;

	/// <summary>
	/// The appointment being substituted.
	/// </summary>
	public Appointment Appointment { get; internal set; } = null!;

	public DateTime From { get; set; }

	public DateTime To { get; set; }

	public string OrderNumber { get; set; } = "";

	public string Reason { get; set; } = "";

	public Guid? CreatorPersonId { get; set; }

	public Guid BatchId { get; set; }

	public bool CanAccessSecurityClassificationDocuments { get; set; }

	[JsonInclude]
	internal Guid PersonId { get; set; }

	[JsonInclude]
	internal Guid AppointmentId { get; set; }
}
