/*
 * Current user context built from an aggregated profile. One of its profiles must be chosen as the
 * operation profile before Profile, or any value derived from it, can be read. The real employee
 * comes from the aggregated main profile and needs no chosen profile.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using System;
using System.Linq;

namespace Demands.Core.Model
{
	public class User : Entity
	{
		private Profile _operationProfile = null;

		public Profile Profile
		{
			get
			{
				if (_operationProfile == null)
				{
					// Throws until SetOperationProfile succeeds; ProfileId, Employee, EmployeeId,
					// Appointment and AppointmentId all pass through here, so they throw as well.
					throw new InvalidOperationException("Профайл для операции не выбран");
				}

				return _operationProfile;
			}
		}

		public bool HasOperationProfile => _operationProfile != null;

		public Guid ProfileId => Profile.Id;

        public Guid EmployeeId => Profile.Employee.Id;

		public Employee Employee => Profile.Employee;

		public Guid AppointmentId => Profile.Appointment.Id;

        public Appointment Appointment => Profile.Appointment;

        public Guid RealEmployeeId => AggregatedProfile.MainProfile.RealEmployee.Id;

		public Employee RealEmployee => AggregatedProfile.MainProfile.RealEmployee;

		public AggregatedProfile AggregatedProfile { get; private set; }

		public void SetOperationProfile(Guid profileId)
		{
			// SingleOrDefault returns null for an id that is not in the aggregated profile, and
			// the overload below rejects that null; two profiles with the same id make this line
			// throw.
			var profile = AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == profileId);
			SetOperationProfile(profile);
		}

		public void SetOperationProfile(Profile profile)
		{
			_operationProfile = profile ?? throw new ArgumentOutOfRangeException(nameof(profile));
		}

		public void SetAggregatedProfile(AggregatedProfile profile)
		{
			AggregatedProfile = profile ?? throw new ArgumentOutOfRangeException(nameof(profile));
		}

		public User(AggregatedProfile aggregatedProfile)
		{
			AggregatedProfile = aggregatedProfile;
		}
	}
}
