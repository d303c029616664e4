/*
 * Converts the add-receivers command between the core model and its public API form on top of the
 * shared document-command mapping. Receivers cross the API as appointment ids and come back in as
 * appointments.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;
using System.Linq;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class AddReceiversDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<AddReceiversDocumentCommand, AddReceiversDocumentCommandApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<AddReceiversDocumentCommandApiDTO, AddReceiversDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // The API form has no counterpart for either slot list, so the mapping leaves both
            // unset.
            config.ForMember(x => x.NewApprovementSlots, x => x.Ignore());
            config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
            // Order is kept: ids [5, 7] give appointments for 5 and then 7, and an empty list
            // gives no receivers.
            config.ForMember(x => x.Receivers, x => x.MapFrom((c, _) => c.ReceiversAppointmentsIds.Select(id => Organization.ToAppointment(id)).ToList()));
        }

        protected override void ConfigureToDTO(IMappingExpression<AddReceiversDocumentCommand, AddReceiversDocumentCommandApiDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.ReceiversAppointmentsIds, x => x.MapFrom((c, _) => c.Receivers.Select(r => r.Id).ToList()));
        }

    }
}
