/*
 * Sets up the two-way AutoMapper maps between EditDocumentCommand and its view DTO, on top of the
 * shared edit-document rules of the base converter. Toward the view, the request is turned into
 * its view form and the Commands and Queries lists are left unmapped. In the other direction, a
 * post-map step reads the DTO's custom fields once the member rules are done.
 */
using System.Collections.Generic;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Solo.Toolbox.Extensions;

namespace Demands.Core.Converters.View.Commands
{
    public class EditDocumentCommandViewDTOConverter : EditBaseDocumentCommandViewDTOConverter<EditDocumentCommand, EditDocumentCommandViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<EditDocumentCommand, EditDocumentCommandViewDTO> config)
        {
            // The base rules run first, and the lines below only add rules for members that belong
            // to this command.
            base.ConfigureToDTO(config);

            config.ForMember(x => x.Request, x => x.MapFrom((c, a) => c?.Request.ToViewDTO()));
            config.ForMember(x => x.Commands, x => x.Ignore());
            config.ForMember(x => x.Queries, x => x.Ignore());
        }
        protected override void ConfigureFromDTO(IMappingExpression<EditDocumentCommandViewDTO, EditDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // AfterMap runs after every member rule, so the handler gets the command with its
            // members already filled.
            config.AfterMap(SetDocumentTypeSpecificFields);
        }


        private void SetDocumentTypeSpecificFields(EditDocumentCommandViewDTO dto, EditDocumentCommand command)
        {
            // Both conditions must hold. A null sendToAll value becomes false through
            // GetValueOrDefault, and a value that is not a bool makes the cast throw.
            if (command.Document is MulticastAnnouncement && ((bool?)dto.CustomFields.GetOrDefault<string, object>("sendToAll")).GetValueOrDefault())
            {
                new MulticastAnnouncement { CustomFields = command.CustomFields }.ReceiversOrgUnits = new List<OrgUnit> { Organization.GetRootOrgUnit() };
            }
        }
    }
}
