using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SetOneselfResponsibleDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<
        SetOneselfResponsibleDocumentCommand,
		SetOneselfResponsibleDemandCommandApiDTO
	>

	{
		protected override void ConfigureFromDTO(IMappingExpression<SetOneselfResponsibleDemandCommandApiDTO, SetOneselfResponsibleDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);
			// The new delegation is built on the server for the caller, so the request cannot
			// supply one.
			config.ForMember(x => x.NewDelegation, x => x.Ignore());
		}
	}
}
