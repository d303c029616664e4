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
			// The slot and the granter's delegation are the caller's ones the action offers; the API
			// form carries neither a comment nor a deadline.
			config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
			config.ForMember(x => x.GranterDelegation, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.GranterDelegation));
			config.ForMember(x => x.Comment, x => x.Ignore());
			config.ForMember(x => x.Deadline, x => x.Ignore());
		}
	}
}
