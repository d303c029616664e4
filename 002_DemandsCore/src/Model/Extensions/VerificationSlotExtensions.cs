/*
 * Queries and resets a verification slot whose owner may pass verification on through delegations,
 * each of which names a Signer.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Solo.Toolbox.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
	public static class VerificationSlotExtensions
	{
		public static void Reset(this VerificationSlot self)
		{
			// Clears the state and the signature together, returning the slot to NotStarted with
			// no signature, while delegations stay in place.
			self.VerificationState = VerificationState.NotStarted;
			self.Signature = null;
		}

		public static List<VerificationDelegation> GetDelegations(this VerificationSlot self, Appointment signer) =>
			self.Delegations.Where(x => x.Signer == signer).ToList();

		public static List<Appointment> GetVerifiers(this VerificationSlot self)
		{
			var verifiers = new List<Appointment>()
			{
				self.Owner,
			};

			// Unlike GetMembers, skips delegations whose Slot is still in the default
			// VerificationState value.
			self.Delegations
				.Where(x => !x.Slot.VerificationState.In(default(VerificationState)))
				.ForEach(x => verifiers.Add(x.Signer));

			return verifiers;
		}

		public static Appointment GetLastVerifier(this VerificationSlot self)
		{
			// When delegations exist, returns the signer of the first one that granted no further
			// delegation, that is, a leaf of the chain.
			return self.Delegations.IsEmpty()
				? self.Owner
				: self.Delegations.First(x => x.GetChildrenDelegations().IsEmpty()).Signer;
		}
		
		public static bool HasMember(this VerificationSlot self, Appointment appointment) =>
			self.GetMembers().Contains(appointment);
		
		public static List<Appointment> GetMembers(this VerificationSlot self)
		{
			var members = new List<Appointment>()
			{
				self.Owner,
			};

			self.Delegations.ForEach(x => members.Add(x.Signer));
			return members;
		}
	}
}
