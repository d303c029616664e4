/*
 * Works out who takes part in a preapprovement slot. Senders are the parent slot's owner when a
 * parent exists, and otherwise the members of the linked approvement slot. Members are the slot's
 * own owner followed by those senders, and duplicates are not removed.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
	public static class PreapprovementSlotExtensions
	{
		public static List<Appointment> GetSenders(this PreapprovementSlot self)
		{
			if (self.Parent is not null)
			{
				return new List<Appointment>
				{
					self.Parent.Owner,
				};
			}

			return self.ApprovementSlot.GetMembers();
		}
		
		public static bool HasMember(this PreapprovementSlot self, Appointment appointment) =>
			self.GetMembers().Contains(appointment);

		public static List<Appointment> GetMembers(this PreapprovementSlot self)
		{
			var members = new List<Appointment>()
			{
				self.Owner,
			};
			members.AddRange(self.GetSenders());
			return members;
		}
	}
}
