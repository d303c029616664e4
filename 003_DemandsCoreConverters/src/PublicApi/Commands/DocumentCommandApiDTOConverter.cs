using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    /// <summary>
    /// Base mapping for document commands: outgoing, references become identifiers; incoming, those
    /// references and internal fields are left unset.
    /// </summary>
    public class DocumentCommandApiDTOConverter<TCommand, TCommandApiDTO> : AutomapperApiDTOConverter<TCommand, TCommandApiDTO>
        where TCommand : DocumentCommand
        where TCommandApiDTO : DocumentCommandApiDTO
    {
        protected override void ConfigureToDTO(IMappingExpression<TCommand, TCommandApiDTO> config)
        {
            base.ConfigureToDTO(config);

            // A null Document or Profile gives a null identifier instead of throwing.
            config.ForMember(x => x.DocumentId, x => x.MapFrom((c, _) => c.Document?.Id));
            config.ForMember(x => x.ProfileId, x => x.MapFrom((c, _) => c.Profile?.Id));
        }

        protected override void ConfigureFromDTO(IMappingExpression<TCommandApiDTO, TCommand> config)
        {
            base.ConfigureFromDTO(config);

            // Incoming Document and Profile stay unset because the DTO holds only their
            // identifiers; Id and HistoryItem are never read from the API either.
            config.ForMember(x => x.Document, x => x.Ignore());
            config.ForMember(x => x.Profile, x => x.Ignore());
            config.ForMember(x => x.Id, x => x.Ignore());
            config.ForMember(x => x.HistoryItem, x => x.Ignore());
            // The API runs a command on the caller's own behalf; a delegation is not taken from it.
            config.ForMember(x => x.CommandDelegation, x => x.Ignore());
        }
    }
}
