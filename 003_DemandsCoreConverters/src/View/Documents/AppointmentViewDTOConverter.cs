using AutoMapper;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Application.View.DTO.User;
using Profile = Demands.Core.Model.Profiles.Profile;
using Demands.Services.PostNames;

namespace Demands.Core.Converters.View.Documents
{
    /// <summary>
    /// An appointment with its full post name (with the organization where more than one exists),
    /// its org units and its employee. Back from the screen only its id counts: the appointment is
    /// the org structure's own (none where the screen sent none).
    /// </summary>
    public class AppointmentViewDTOConverter : AutomapperViewDTOConverter<Appointment, AppointmentViewDTO>
    {
        private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<Appointment, AppointmentViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.FullPostName, x => x.MapFrom((c, _) => PostNameService.GetFullPostNameWithOrganization(c, Organization.ShouldShowOrganization)));
            config.ForMember(x => x.Organization, x => x.MapFrom((c, _) => c.OperationOrgUnit?.OrganizationOrgUnit));
            config.ForMember(x => x.ReceiverName, x => x.Ignore());
        }

        protected override void ConfigureFromDTO(IMappingExpression<AppointmentViewDTO, Appointment> config)
        {
            config.ConvertUsing((x, _) => x == null ? null : Organization.GetAppointment(x.Id));
        }
    }

    /// <summary>
    /// An org unit with its full name and the name of its boss; back from the screen it is looked
    /// up by id (none where the screen sent none).
    /// </summary>
    public class OrgUnitViewDTOConverter : AutomapperViewDTOConverter<OrgUnit, OrgUnitViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<OrgUnit, OrgUnitViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.FullName, x => x.MapFrom(c => c.FullDisplayName));
            config.ForMember(x => x.BossName, x => x.MapFrom((c, _) => c.Boss == null ? null : c.Boss.GetLastNameWithInitials()));
        }

        protected override void ConfigureFromDTO(IMappingExpression<OrgUnitViewDTO, OrgUnit> config)
        {
            config.ConvertUsing((x, _) => x == null ? null : Organization.GetOrgUnit(x.Id));
        }
    }

    /// <summary>
    /// An employee as the screen shows it; back from the screen it is looked up by id.
    /// </summary>
    public class EmployeeViewDTOConverter : AutomapperViewDTOConverter<Employee, EmployeeViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<EmployeeViewDTO, Employee> config)
        {
            config.ConvertUsing((x, _) => Organization.GetEmployee(x.Id));
        }
    }

    /// <summary>
    /// A profile with its appointment and real employee; back from the screen it is made again
    /// from its kind, employee and appointment; when the screen sent none, it is the profile the
    /// user acts with.
    /// </summary>
    public class ProfileViewDTOConverter : AutomapperViewDTOConverter<Profile, ProfileViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<ProfileViewDTO, Profile> config)
        {
            config.ConvertUsing((x, _) => x?.Type == null || x.Appointment == null || x.RealEmployee == null ? User?.Profile
                : new Profile(Enum.Parse<ProfileType>(x.Type), Organization.GetEmployee(x.RealEmployee.Id), Organization.GetAppointment(x.Appointment.Id)));
        }
    }
}
