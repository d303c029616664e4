/*
 * Holds the mapping rules common to every document command and its view DTO, layered on the
 * general AutoMapper converter. Subclasses call these base configurations first and then add their
 * own members. Toward the view, ids are read null-safely from the command's document, document
 * type and profile, while the title and display behavior come from two overridable hooks. Back
 * from the view, the document is taken from the mapping context rather than the DTO, and the
 * history item is left unmapped.
 */
using System;
using AutoMapper;
using Demands.Application.Extensions;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Solo.Toolbox.Extensions;

namespace Demands.Core.Converters.View.Commands
{
	public class DocumentCommandViewDTOConverter<TCommand, TCommandViewDTO> 
		: AutomapperViewDTOConverter<TCommand, TCommandViewDTO>
		where TCommand : DocumentCommand
		where TCommandViewDTO : DocumentCommandViewDTO
	{
		protected override void ConfigureToDTO( IMappingExpression<TCommand, TCommandViewDTO> config )
		{
			base.ConfigureToDTO( config );

			// A command without a document, or a document without a type, yields null ids instead
			// of throwing.
			config.ForMember(x => x.DocumentId, x => x.MapFrom((c, _) => c.Document?.Id));
			config.ForMember(x => x.DocumentTypeId, x => x.MapFrom((c, _) => c.Document?.Type?.Id));
			config.ForMember(x => x.ValidationResult, x => x.Ignore());
			config.ForMember(x => x.CommandTitle, x => x.MapFrom(GetTitle));
			config.ForMember(x => x.DisplayBehavior, x => x.MapFrom(GetDisplayBehavior));
			config.ForMember(x => x.ProfileId, x => x.MapFrom((c, _) => c.Profile?.Id));
		}

		protected override void ConfigureFromDTO(
			IMappingExpression<TCommandViewDTO, TCommand> config )
		{
			base.ConfigureFromDTO( config );

			// The caller must put the document into the mapping context's Items under the key
			// "Document"; otherwise the command gets whatever GetOrDefault returns for a missing
			// key.
			config.ForMember(x => x.Document, x => x
				.MapFrom((_, _, _, ctx) => ctx.Items.GetOrDefault("Document")));

			config.ForMember(x => x.HistoryItem, x => x.Ignore());
			// The command runs under the profile the user acts with (the request's ProfileId, one of
			// his own), never under a profile the screen sends.
			config.ForMember(x => x.Profile, x => x.MapFrom((_, _) => User?.Profile));
		}

		/// <summary>
		/// Returns null unless a subclass overrides it; the result becomes CommandTitle.
		/// </summary>
		protected virtual string GetTitle(TCommand command, TCommandViewDTO dto)
		{
			return null;
		}

		/// <summary>
		/// Commands are shown by default; a subclass overrides this to change that for its command.
		/// </summary>
		protected virtual CommandDisplayBehavior GetDisplayBehavior(TCommand command, TCommandViewDTO dto)
		{
			return CommandDisplayBehavior.Visible;
		}
	}
}
