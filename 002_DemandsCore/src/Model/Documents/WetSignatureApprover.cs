using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Documents;

/// <summary>
/// Document wet signature approver.
/// </summary>
public class WetSignatureApprover : ValueObject, IPerson
{
	/// <summary>
	/// The approver's organization
	/// </summary>
	public string? Organization { get; set; }

	/// <summary>
	/// The approver's post
	/// </summary>
	public string? Post { get; set; }
	
	/// <summary>
	/// The approver's first name
	/// </summary>
	public string? FirstName { get; set; }
	
	/// <summary>
	/// The approver's middle name
	/// </summary>
	public string? MiddleName { get; set; }
	
	/// <summary>
	/// The approver's last name
	/// </summary>
	public string? LastName { get; set; }

	/// <summary>
	/// Equality covers all five fields, so two approvers who differ only in organization or post
	/// are different values.
	/// </summary>
	protected override IEnumerable<object?> GetAtomicValues()
	{
		yield return Organization;
		yield return Post;
		yield return FirstName;
		yield return MiddleName;
		yield return LastName;
	}
}
