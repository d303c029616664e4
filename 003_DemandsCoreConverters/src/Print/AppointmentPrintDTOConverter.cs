using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.Printing.DinkToDPF.DTO;
using Demands.Services.PostNames;

namespace Demands.Core.Converters.Print
{
    /// <summary>
    /// An appointment as printed: its employee, its full post name (as the screens show it) and its
    /// org unit's name.
    /// </summary>
    public class AppointmentPrintDTOConverter : AutomapperPrintDTOConverter<Appointment, AppointmentPrintDTO>
    {
        private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<Appointment, AppointmentPrintDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.FullPostName, x => x.MapFrom((c, _) => PostNameService.GetFullPostNameWithOrganization(c, Organization.ShouldShowOrganization)));
            config.ForMember(x => x.OrgUnitName, x => x.MapFrom(c => c.OrgUnit != null ? c.OrgUnit.Name : null));
        }
    }
}
