/*
 * Maps access-update commands to and from view DTOs. Going to the view, Accessors becomes
 * EditableAccessors, and the added and removed permission lists are reduced to the employees they
 * grant access to. Going back, only EditableAccessors is copied into Accessors. The added and
 * removed permission lists are left unmapped, so the command's own values stand.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class UpdateAccessDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<UpdateAccessDocumentCommand, Application.View.DTO.Command.Documents.UpdateAccessDocumentCommandViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<UpdateAccessDocumentCommand, Application.View.DTO.Command.Documents.UpdateAccessDocumentCommandViewDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.EditableAccessors, x => x.MapFrom((c, _) => c.Accessors));
            config.ForMember(x => x.AddedAccessors, x => x.MapFrom((c, _) => GetReceivers(c.AddedAccessPermissions)));
            config.ForMember(x => x.RemovedAccessors, x => x.MapFrom((c, _) => GetReceivers(c.RemovedAccessPermissions)));
        }

        protected override void ConfigureFromDTO(IMappingExpression<Application.View.DTO.Command.Documents.UpdateAccessDocumentCommandViewDTO, UpdateAccessDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.Accessors, x => x.MapFrom((c, _) => c.EditableAccessors));
            config.ForMember(x => x.AddedAccessPermissions, x => x.Ignore());
            config.ForMember(x => x.RemovedAccessPermissions, x => x.Ignore());
        }

        /// <summary>
        /// Keeps only permissions whose receiver type is Employee and turns each receiving employee
        /// into a details view. For example, three permissions of which one targets an employee
        /// give a one-item list.
        /// </summary>
        private System.Collections.Generic.List<EmployeeDetailsViewDTO> GetReceivers(IEnumerable<DocumentAccessPermission> permissions)
        {
            return permissions.Where(x => x.ReceiverType == DocumentAccessPermissionReceiverType.Employee).Select(x => x.ReceiverEmployee).Select(x => x.ToDetailsViewDTO()).ToList();
        }
    }
}
