using AutoMapper;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Demands.Services.PostNames;

namespace Demands.Core.Converters.View.Documents
{
    /// <summary>
    /// An employee with the post, the unit and the organization of his main appointment (none for
    /// one who is fired); back from the screen he is looked up by id.
    /// </summary>
    public class EmployeeDetailsViewDTOConverter : AutomapperViewDTOConverter<Employee, EmployeeDetailsViewDTO>
    {
        private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<Employee, EmployeeDetailsViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.PostName, x => x.MapFrom(c => c.MainAppointment == null ? null : c.MainAppointment.PostName));
            config.ForMember(x => x.FullPostName, x => x.MapFrom((c, _) => c.MainAppointment == null ? null : PostNameService.GetFullPostNameWithOrganization(c.MainAppointment, Organization.ShouldShowOrganization)));
            config.ForMember(x => x.OrgUnit, x => x.MapFrom(c => c.MainAppointment == null ? null : c.MainAppointment.OrgUnit));
            config.ForMember(x => x.Organization, x => x.MapFrom(c => c.MainAppointment == null || c.MainAppointment.OperationOrgUnit == null ? null : c.MainAppointment.OperationOrgUnit.OrganizationOrgUnit));
        }

        protected override void ConfigureFromDTO(IMappingExpression<EmployeeDetailsViewDTO, Employee> config)
        {
            config.ConvertUsing((x, _) => Organization.GetEmployee(x.Id));
        }
    }
}
