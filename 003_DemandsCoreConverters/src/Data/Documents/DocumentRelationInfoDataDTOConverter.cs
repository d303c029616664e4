using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Services.Types;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// The short reference to another document: its type by id, its number as text and the custom
/// fields through the field converters of its type. Back from storage the type is looked up again.
/// </summary>
public class DocumentInfoDataDTOConverter : AutomapperDataDTOConverter<DocumentInfo, DocumentInfoDataDTO>
{
	private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

	private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<DocumentInfo, DocumentInfoDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.TypeId, x => x.MapFrom((c, _) => c.Type == null ? Guid.Empty : c.Type.Id));
		config.ForMember(x => x.Number, x => x.MapFrom((c, _) => c.Number == null ? null : c.Number.ToString()));
		config.ForMember(x => x.CustomFields, x => x.MapFrom((c, _) => c.Type == null
			? new Dictionary<string, string>()
			: DocumentFieldService.ConvertToDataDTO(c.Type.Id, c.CustomFields)));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DocumentInfoDataDTO, DocumentInfo> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Type, x => x.MapFrom((dto, _) => dto.TypeId == Guid.Empty ? null : DocumentTypeProvider.GetType(dto.TypeId)));
		config.ForMember(x => x.Number, x => x.MapFrom((dto, _) => dto.Number == null ? null : DocumentNumber.ParseExact(dto.Number)));
		config.ForMember(x => x.CustomFields, x => x.MapFrom((dto, _) => dto.TypeId == Guid.Empty
			? new Dictionary<string, object>(dto.CustomFields.Select(f => new KeyValuePair<string, object>(f.Key, f.Value)))
			: DocumentFieldService.ConvertFromDataDTO(dto.TypeId, dto.CustomFields)));
	}
}

/// <summary>
/// A relation seen from its target: the kind, and the source document as its short reference.
/// </summary>
public class DocumentRelationInfoDataDTOConverter : AutomapperDataDTOConverter<DocumentRelationInfo, DocumentRelationInfoDataDTO>
{
}
