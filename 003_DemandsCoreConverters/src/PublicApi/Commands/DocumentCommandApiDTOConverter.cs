using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.DTO.Command;
using Demands.Services;
using Demands.Services.Extensions;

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

        /// <summary>
        /// The command as the document's action offers it to the caller, whose members the API form
        /// does not carry (the caller's slot, the delegation acted on) are taken from it: the caller is
        /// the profile the public API service runs the command under (the one the DTO names, then the
        /// user's operation profile; else the user's profile on the document). Null when the action
        /// offers the caller nothing; one lookup per mapping.
        /// </summary>
        protected static TCommand Blank(TCommandApiDTO dto, ResolutionContext context)
        {
            if (!context.TryGetItems(out var items) || items.GetValueOrDefault("Document") is not Document document)
                return null;
            if (items.TryGetValue(nameof(Blank), out var blank))
                return (TCommand)blank;

            var user = Service<IUserService>.GetInstance().User;
            var profile = dto.ProfileId == null ? document.GetProfileAndEnsureAccess(user) : user.Profile;
            blank = Service<IDocumentService>.GetInstance().GetCommandsBlanksFor<TCommand>(document, profile).FirstOrDefault(x => x.CommandDelegation == null);
            items[nameof(Blank)] = blank;
            return (TCommand)blank;
        }
    }
}
