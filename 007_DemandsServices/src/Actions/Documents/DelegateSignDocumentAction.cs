/*
 * Lets the party responsible for an approvement slot pass signing to another appointment. The
 * action needs a Searching document, the CreateDelegation permission and at least one eligible
 * slot. Eligible slots are started approvement slots whose responsible is the profile's
 * appointment. When the document type disables receiver delegation, slots with purpose
 * "ReceiverApproving" are left out. Execute adds a delegation that starts now and may approve, and
 * returns it as NewDelegation.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
	public sealed class DelegateSignDocumentAction : DelegateSignDocumentAction<Document>
	{
	}

	public abstract class DelegateSignDocumentAction<TDocument> : DocumentAction<DelegateSignDocumentCommand, TDocument>, IDelegateSignDocumentAction where TDocument : Document
	{
		protected override void Execute(DelegateSignDocumentCommand args, TDocument document)
		{
			// Reason is fixed to Other and AllowApprove to true. Only the comment, signer and the
			// on-behalf flag come from the command.
			ApprovementDelegation delegation = new ApprovementDelegation
			{
				Comment = args.Comment,
				Date = SystemTime.Now,
				StartDate = SystemTime.Now,
				Reason = ApprovementDelegationReason.Other,
				Signer = args.Signer,
				Granter = args.Profile.Appointment,
				AllowApprove = true,
				AllowDelegateOnBehalfOfGranter = args.AllowDelegateOnBehalfOfGranter,
				Slot = args.Slot
			};
			args.Slot.Delegations.Add(delegation);
			args.NewDelegation = delegation;
		}

		protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
		{
			if (document.State != DocumentState.Searching)
			{
				return false;
			}
			if (!context.Permissions.Contains(ProfilePermission.CreateDelegation))
			{
				return false;
			}
			return GetSlots(document, profile).Any();
		}

		protected override void Validate(DelegateSignDocumentCommand args, TDocument document)
		{
			if (args.Slot == null)
			{
				throw new ValidationException();
			}
			if (!GetSlots(document, args.Profile).Contains(args.Slot))
			{
				throw new ValidationException();
			}
			// The signer must come from the candidate list, so a current slot member or an
			// appointment outside the granter's reach is rejected.
			if (!GetPotentialDelegationSigners(args.Slot, args.Profile).Contains(args.Signer))
			{
				throw new ValidationException();
			}
		}

		protected override void FillBlank(DelegateSignDocumentCommand command, TDocument document)
		{
			command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
			// Blanks default to allowing further delegation on behalf of the granter.
			command.AllowDelegateOnBehalfOfGranter = true;
		}

		protected virtual IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
		{
			return (document.Type.DisableReceiverApprovementDelegation
				? document.StartedApprovement().Where((ApprovementSlot x) => x.Purpose != "ReceiverApproving").ToList()
				: document.StartedApprovement())
				.Where(x => x.GetResponsible() == profile.Appointment);
		}

		/// <summary>
		/// Candidates are the granter's subordinates plus the active appointments behind the
		/// granter's active procurations. Duplicates are removed, and so is anyone already among
		/// the slot's members.
		/// </summary>
		public virtual List<Appointment> GetPotentialDelegationSigners(ApprovementSlot slot, Profile granterProfile)
		{
			Appointment granter = GetGranter(slot, granterProfile.Appointment);
			List<Appointment> potentialSigners = granter.GetSubordinates();
			List<Appointment> signers = slot.GetMembers();
			// Items are appended to the subordinates list, which can create repeats. Distinct on
			// the next line removes them.
			GetProcurations(granter).Where(x => x.IsActive).SelectMany(x => x.Proxy.Appointments.Where(a => a.IsActive)).ForEach(x => potentialSigners.Add(x));
			return potentialSigners.Distinct().Where(x => !signers.Contains(x)).ToList();
		}

		/// <summary>
		/// Virtual so a subclass can supply procurations from another source.
		/// </summary>
		protected virtual List<Procuration> GetProcurations(Appointment granter)
		{
			return granter.Employee.GranterProcurations;
		}

		/// <summary>
		/// Finds whose authority the acting appointment uses. An owner acts for itself, and an
		/// appointment with no delegation on the slot fails validation. Otherwise the lookup climbs
		/// while each delegation allows acting on behalf of its granter. Example: if the
		/// appointment's delegation has the flag false, its Signer is the granter. If it is true,
		/// the lookup moves to the delegation of its Granter. When no delegation is found, the slot
		/// owner is returned.
		/// </summary>
		private static Appointment GetGranter(ApprovementSlot slot, Appointment appointment)
		{
			if (slot.Owner == appointment)
			{
				return slot.Owner;
			}
			ApprovementDelegation delegation = slot.GetDelegation(appointment);
			if (delegation == null)
			{
				throw new ValidationException();
			}
			while (delegation != null && delegation.AllowDelegateOnBehalfOfGranter)
			{
				delegation = slot.GetDelegation(delegation.Granter);
			}
			if (delegation != null)
			{
				return delegation.Signer;
			}
			return slot.Owner;
		}
	}
}
