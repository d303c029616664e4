/*
 * Maps the access-update command to and from its API form. Going out, the accessor employees
 * become a list of their ids. Coming in, each id is turned back into an Employee through
 * Organization. The added and removed permission lists are not taken from the DTO.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class UpdateAccessDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<UpdateAccessDocumentCommand, UpdateAccessDocumentCommandApiDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<UpdateAccessDocumentCommand, UpdateAccessDocumentCommandApiDTO> config)
        {
            base.ConfigureToDTO(config);
            // The ids keep the accessors' order, and a repeated accessor gives a repeated id.
            config.ForMember(x => x.AccessorsEmployeesIds, x => x.MapFrom((c, a) => c.Accessors.Select(d => d.Id)));
        }

        protected override void ConfigureFromDTO(IMappingExpression<UpdateAccessDocumentCommandApiDTO, UpdateAccessDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.Accessors, x => x.MapFrom(GetAccessors));
            // Both permission lists are ignored, so the DTO never fills them and they keep the
            // values the command already has.
            config.ForMember(x => x.AddedAccessPermissions, x => x.Ignore());
            config.ForMember(x => x.RemovedAccessPermissions, x => x.Ignore());
        }

        private List<Employee> GetAccessors(UpdateAccessDocumentCommandApiDTO dto, UpdateAccessDocumentCommand a)
        {
            // Each id is resolved in order, so repeated ids give repeated entries; a null id list
            // makes Select throw ArgumentNullException.
            return dto.AccessorsEmployeesIds.Select(x => Organization.ToEmployee(x)).ToList();
        }
    }
}
