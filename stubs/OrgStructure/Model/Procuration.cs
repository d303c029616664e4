// Stand-in for the outside org-structure service (OrgStructure.Model): powers of attorney.
using System.Text.Json.Serialization;

namespace OrgStructure.Model;

public class Procuration : IOrgItem
{
	public Guid Id { get; set; }

	public OrgItemType OrgItemType => OrgItemType.Procuration;

	public string? Number { get; set; }

	public string? InternalNumber { get; set; }

	public DateTime IssueDate { get; set; }

	public DateTime? ExpirationDate { get; set; }

	public DateTime? RevocationDate { get; set; }

	public DateTime? DeactivationTime { get; set; }

	public Guid? ProofFileId { get; set; }

	public Guid? GranterSignatureFileId { get; set; }

	public List<Authority> Authorities { get; set; } = [];

	public Person Granter { get; internal set; } = null!;

	public Person Proxy { get; internal set; } = null!;

	public OrgUnit GranterOrganization { get; internal set; } = null!;

	/// <summary>
	/// The granter's signature the procuration is signed with.
	/// </summary>
	public DigitalSignature? DigitalSignature { get; internal set; }

	[JsonInclude]
	internal Guid GranterId { get; set; }

	[JsonInclude]
	internal Guid ProxyId { get; set; }

	[JsonInclude]
	internal Guid GranterOrganizationId { get; set; }

	[JsonInclude]
	internal Guid? DigitalSignatureId { get; set; }

	public class Authority
	{
		public string Code { get; set; } = "";

		public string Description { get; set; } = "";
	}
}
