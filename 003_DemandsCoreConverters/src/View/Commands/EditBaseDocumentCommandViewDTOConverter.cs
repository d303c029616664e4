/*
 * Configures two-way AutoMapper maps between edit-document commands and their view DTOs, layered
 * on the base document converter's maps. Toward the DTO, it derives the access flag, the allowed
 * security classifications, the custom field views, the document state and the implementation
 * tasks, and leaves several DTO-only members unmapped. From the DTO, it rebuilds the access
 * behavior and custom fields, sanitizes the HTML text, and converts the tasks back into
 * implementors. Each map calls the base configuration first, then adds or overrides members.
 */
using System;
using AutoMapper;
using Ganss.Xss;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Services;
using Demands.Services.Public;

namespace Demands.Core.Converters.View.Commands;

public class EditBaseDocumentCommandViewDTOConverter<TCommand, TViewDTO>
    : DocumentCommandViewDTOConverter<TCommand, TViewDTO>
    where TCommand : EditBaseDocumentCommand
    where TViewDTO : EditBaseDocumentCommandViewDTO<TCommand>
{
    /// <summary>
    /// Expression-bodied, so each access asks the service locator again instead of caching an
    /// instance.
    /// </summary>
    private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();
    private static IHtmlSanitizer HtmlSanitizer => Service<IHtmlSanitizer>.GetInstance();

    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);
        config.CreateMap<DocumentApprover, EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO>().ReverseMap();
    }

    protected override void ConfigureToDTO(IMappingExpression<TCommand, TViewDTO> config)
    {
        base.ConfigureToDTO(config);
        // Only RestrictedWithSignatureForOperation yields true; every other behavior yields false.
        config.ForMember(x => x.IsAccessRestricted, x => x.MapFrom((c, _) => c.AccessBehavior == DocumentAccessBehavior.RestrictedWithSignatureForOperation));
        config.ForMember(x => x.HideInnerApprovement, x => x.Ignore());
        config.ForMember(x => x.ReadOnlyApproversIds, x => x.Ignore());
        config.ForMember(x => x.AllSecurityClassification, x => x.MapFrom(GetAllSecurityClassification));
        config.ForMember(x => x.CustomFields, x => x.MapFrom((c, _) => DocumentFieldService.ConvertToViewDTO(c.DocumentType.Id, c.CustomFields)));
        config.ForMember(x => x.ValidationResult, x => x.Ignore());
        // A command with no Document gives a null state instead of throwing.
        config.ForMember(x => x.DocumentState, x => x.MapFrom((c, _) => c.Document?.State));
        config.ForMember(x => x.ImplementationTasks, x => x.MapFrom((c, _) => c.Implementors.ToImplementationTaskEditViewDTOs()));
    }

    protected override void ConfigureFromDTO(IMappingExpression<TViewDTO, TCommand> config)
    {
        base.ConfigureFromDTO(config);
        // A false flag always becomes Simple, so a round trip keeps only these two behaviors.
        config.ForMember(x => x.AccessBehavior, x => x.MapFrom((c, _) => c.IsAccessRestricted ? DocumentAccessBehavior.RestrictedWithSignatureForOperation : DocumentAccessBehavior.Simple));
        config.ForMember(x => x.CustomFields,
            x => x.MapFrom((c, _) => DocumentFieldService.ConvertFromViewDTO(c.DocumentType.Id, c.CustomFields)));

        // Incoming HTML is sanitized only in this direction; the mapping toward the DTO copies
        // Text unchanged.
        config.ForMember(x => x.Text, x => x.MapFrom((c, _) => HtmlSanitizer.Sanitize(c.Text)));
        config.ForMember(x => x.Implementors, x => x.MapFrom((c, _) => c.ImplementationTasks.ToDocumentImplementors()));
    }

    /// <summary>
    /// Without a Document there is no type to read allowed classifications from, so an empty array
    /// is returned.
    /// </summary>
    private static EnumValueViewDTO[] GetAllSecurityClassification(TCommand command, TViewDTO dto)
        => command.Document != null
            ? EnumValueViewDTO.Get(command.Document.Type.AllowedSecurityClassifications)
            : Array.Empty<EnumValueViewDTO>();

}
