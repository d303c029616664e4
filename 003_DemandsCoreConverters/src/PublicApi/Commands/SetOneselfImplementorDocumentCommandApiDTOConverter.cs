/*
 * Maps the API DTO in which callers make themselves implementor into the domain command, building
 * on the base document-command mappings.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SetOneselfImplementorDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<
        SetOneselfImplementorDocumentCommand,
        SetOneselfImplementorDocumentCommandApiDTO
	>
	{
		protected override void ConfigureFromDTO(IMappingExpression<SetOneselfImplementorDocumentCommandApiDTO, SetOneselfImplementorDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);

			// The new slot and the list of started slots are not taken from the DTO, so the
			// mapping leaves both unset.
			config.ForMember(x => x.NewImplementationSlot, x => x.Ignore());
			config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
			// The API form carries neither a comment nor a deadline: the slot gets none.
			config.ForMember(x => x.Comment, x => x.Ignore());
			config.ForMember(x => x.Deadline, x => x.Ignore());
		}
	}
}
