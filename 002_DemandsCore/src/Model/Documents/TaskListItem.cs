using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Documents;

/// <summary>
/// Task list item.
/// </summary>
public class TaskListItem : Entity
{
	/// <summary>
	/// Title.
	/// </summary>
	public string? Title { get; set; }

	/// <summary>
	/// Номер поручения.
	/// </summary>
	public string? Number { get; set; }

	/// <summary>
	/// Дата теревода.
	/// </summary>
	public DateTime? StartTime { get; set; }

	/// <summary>
	/// Срок превентивного исполнения.
	/// </summary>
	public DateTime? Predeadline { get; set; }

	/// <summary>
	/// Срок исполнения.
	/// </summary>
	public DateTime? Deadline { get; set; }

	/// <summary>
	/// Дата исполнения типовой задачи.
	/// </summary>
	public DateTime? TaskImplementedTime { get; set; }

	/// <summary>
	/// State.
	/// </summary>
	public ImplementationState ImplementationState { get; set; }

	/// <summary>
	/// State of verification.
	/// </summary>
	public VerificationState? VerificationState { get; set; }

	/// <summary>
	/// Responsible.
	/// </summary>
	public Appointment? Responsible { get; set; }

	/// <summary>
	/// Document ID.
	/// </summary>
	public Guid RootId { get; set; }

	/// <summary>
	/// Document info.
	/// </summary>
	public DocumentListItem? DocumentListItem { get; set; }

	/// <summary>
	/// Checks if task is verified or not.
	/// </summary>
	public bool IsVerified()
	{
		// A task counts as verified only when it has finished, either implemented or refused.
		if (!ImplementationState.In(ImplementationState.Implemented, ImplementationState.Refused))
			return false;
		
		// A finished task with no verification state counts as verified; any state other than
		// Verified does not.
		return VerificationState is null or Signatures.VerificationState.Verified;
	}
}
