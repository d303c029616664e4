/*
 * Maps a document type configuration to a stored DTO whose ValueJson holds the whole configuration
 * serialized, and maps it back by deserializing that JSON.
 */
using System.Text.Json;
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model.DocumentTypeConfigurations;

namespace Demands.Core.Converters.Data;

/// <summary>
/// A document type configuration stored as JSON under the id of its document type.
/// </summary>
public class DocumentTypeConfigurationDataDTOConverter : AutomapperDataDTOConverter<DocumentTypeConfiguration, DocumentTypeConfigurationDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<DocumentTypeConfiguration, DocumentTypeConfigurationDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.ValueJson, x => x.MapFrom((c, _) => JsonSerializer.Serialize(c)));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DocumentTypeConfigurationDataDTO, DocumentTypeConfiguration> config)
	{
		base.ConfigureFromDTO(config);

		// ConvertUsing replaces member mapping when reading. The DTO's Id is then written over any
		// Id the JSON carried, so the stored record's key wins.
		config.ConvertUsing((dto, _) =>
		{
			var configuration = JsonSerializer.Deserialize<DocumentTypeConfiguration>(dto.ValueJson)!;
			configuration.Id = dto.Id;
			return configuration;
		});
	}
}
