using Demands.Core.Model.Signatures;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
	/// <summary>
	/// Расширения для класса VerificationDelegation
	/// </summary>
	public static class VerificationDelegationExtensions
	{
		/// <summary>
		/// Получить всех детей делегирования
		/// </summary>
		public static List<VerificationDelegation> GetChildrenDelegations(this VerificationDelegation self) =>
			self.Slot.Delegations.Where(x => x.GranterDelegation == self).ToList();

		/// <summary>
		/// Получить всех детей (не только непосредственных детей)
		/// </summary>
		public static List<VerificationDelegation> GetAllChildrenDelegations(this VerificationDelegation self)
		{
			// Walks the tree level by level, so direct children come before grandchildren. A cycle
			// in GranterDelegation would loop forever.
			var result = new List<VerificationDelegation>();
			var childrenDelegations = GetChildrenDelegations(self);

			while (childrenDelegations.Any())
			{
				result.AddRange(childrenDelegations);
				childrenDelegations = childrenDelegations.SelectMany(x => GetChildrenDelegations(x)).ToList();
			}

			return result;
		}
	}
}
