/*
 * Derives the state flags of the approval process from its started approvement slots.
 * ApprovementState is recomputed by the GetState extension on each read, and each Is flag compares
 * against that one value, so at most one of them is true at a time. The slot list and the state
 * are virtual.
 */
using Demands.Core.Model.Signatures;
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Demands.Core.Model.Documents {
	/// <summary>
	/// Процесс согласования документа.
	/// </summary>
	public class ApprovementDetail
	{
		/// <summary>
		/// Слоты процесса согласования документа.
		/// </summary>
		public virtual List<ApprovementSlot> StartedApprovementSlots { get; set; } = new List<ApprovementSlot> ();

		/// <summary>
		/// Свойство, предоставляющее текущее состояние процесса согласования.
		/// </summary>
	
		public virtual ApprovementState ApprovementState =>
			StartedApprovementSlots.GetState ();

		#region Calculated fields

		/// <summary>
		/// Counts slots directly and is independent of the computed state.
		/// </summary>
		public bool HasApprovementSlots => StartedApprovementSlots.Count != 0;

		/// <summary>
		/// Empty only means neither approving nor approved, so a refused, rejected or not-started
		/// process also counts as empty.
		/// </summary>
		public bool IsEmpty => !IsApproving && !IsApproved;

		public bool IsApproving =>
			ApprovementState == ApprovementState.Started;

		public bool IsApproved =>
			ApprovementState == ApprovementState.Approved;

		public bool IsRefused =>
			ApprovementState == ApprovementState.Refused;

		public bool IsRejected =>
			ApprovementState == ApprovementState.Rejected;

		/// <summary>
		/// True for either negative outcome: rejected or refused.
		/// </summary>
		public bool IsNegative =>
			IsRejected || IsRefused;

		public bool IsNotStarted =>
			ApprovementState == ApprovementState.NotStarted;

		#endregion

		public string GetStatusDisplay () => StartedApprovementSlots.GetStatusDisplay ();
	}
}
