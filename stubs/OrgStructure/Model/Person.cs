// Stand-in for the outside org-structure service (OrgStructure.Model): people and what they own.
using System.Text.Json.Serialization;

namespace OrgStructure.Model;

public enum Gender
{
	Man,
	Woman
}

public enum SecurityClearance
{
	Unknown,
	AccessLevel1,
	AccessLevel2,
	AccessLevel3
}

public enum FacsimileValueType
{
	/// <summary>
	/// An image of the signature.
	/// </summary>
	File,

	/// <summary>
	/// A phrase (ValueText) printed in place of a signature.
	/// </summary>
	Phrase
}

public enum CertificateType
{
	LaborProtection
}

public enum DigitalSignatureCertificateOwner
{
	Employee,
	OrgUnit
}

public class Person : IOrgItem
{
	public Guid Id { get; set; }

	public OrgItemType OrgItemType => OrgItemType.Employee;

	public string? ExternalId { get; set; }

	public string FirstName { get; set; } = "";

	public string? MiddleName { get; set; }

	public string LastName { get; set; } = "";

	public string? Email { get; set; }

	/// <summary>
	/// Sign-in address, preferred to Email where given.
	/// </summary>
	public string? AuthEmail { get; set; }

	public DateTime? DateOfBirth { get; set; }

	public Gender Gender { get; set; }

	public SecurityClearance SecurityClearance { get; set; }

	public Guid? DomainId { get; set; }

	public string? DomainLogin { get; set; }

	public string? TabelNumber { get; set; }

	public string? Snils { get; set; }

	public string? AvatarCropUrl { get; set; }

	public List<string> Phones { get; set; } = [];

	public List<string> Locations { get; set; } = [];

	public List<Appointment> Appointments { get; set; } = [];

	public List<EmployeeContract> EmployeeContracts { get; set; } = [];

	public List<Facsimile> Facsimiles { get; set; } = [];

	public List<Certificate> Certificates { get; set; } = [];

	public List<DigitalSignature> DigitalSignatures { get; set; } = [];

	/// <summary>
	/// Procurations this person has granted.
	/// </summary>
	public List<Procuration> GranterProcurations { get; } = [];

	/// <summary>
	/// The active appointment marked main, else the first active permanent one; null for one who holds none.
	/// </summary>
	public Appointment? MainAppointment => Appointments
		.Where(x => x.IsActive())
		.OrderByDescending(x => x.IsMain)
		.ThenBy(x => x.Type)
		.FirstOrDefault();
}

public class EmployeeContract
{
	public Guid Id { get; set; }

	public string? ExternalId { get; set; }

	public DateTime Date { get; set; }

	public string? Number { get; set; }

	public bool? IsEdmsAccepted { get; set; }

	public List<Appointment> Appointments { get; } = [];

	[JsonInclude]
	internal List<Guid> AppointmentIds { get; set; } = [];
}

public class Facsimile
{
	public FacsimileValueType ValueType { get; set; }

	/// <summary>
	/// The phrase for a Phrase facsimile.
	/// </summary>
	public string? ValueText { get; set; }

	/// <summary>
	/// The image (base64 in the data file).
	/// </summary>
	public byte[]? Value { get; set; }

	public double Baseline { get; set; }

	public double Width { get; set; }

	public double Height { get; set; }
}

public class Certificate
{
	public CertificateType Type { get; set; }

	public string Number { get; set; } = "";

	public DateTime IssueDate { get; set; }

	public DateTime? ExpirationDate { get; set; }
}

public class DigitalSignature
{
	public Guid Id { get; set; }

	public string? SerialNumber { get; set; }

	public DateTime? ValidFromDate { get; set; }

	public DateTime? ValidToDate { get; set; }

	public DigitalSignatureCertificateOwner CertificateOwner { get; set; }

	/// <summary>
	/// The organization the certificate is issued for, if any.
	/// </summary>
	public OrgUnit? Organization { get; internal set; }

	[JsonInclude]
	internal Guid? OrganizationId { get; set; }
}
