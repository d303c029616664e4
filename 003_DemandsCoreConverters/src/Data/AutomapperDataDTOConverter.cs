/*
 * Two-way AutoMapper conversion between an entity and its data DTO. Configure registers both maps
 * and hands each to an empty hook that subclasses override to add member rules. ConvertToDTO and
 * ConvertFromDTO then call Mapper.Map from Demands.Storage.
 */
using System;
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;
using Demands.Storage;
using Mapper = Demands.Storage.Mapper;

namespace Demands.Core.Converters.Data;

public class AutomapperDataDTOConverter<TEntity, TDataDTO> : IDTOConverter, IAutomapperConfiguration where TDataDTO : DataDTO
{
	public DTOConverterMark Mark { get; } = DTOConverterMark.Data;

	public object ConvertToDTO(object entity) => Mapper.Map<TDataDTO>(entity);

	/// <summary>
	/// The document argument is ignored here, so only the map builds the entity.
	/// </summary>
	public object ConvertFromDTO(object dataDTO, Document document = null) => Mapper.Map<TEntity>(dataDTO);

	public virtual void Configure(MapperConfigurationExpression config)
	{
		var toDTOConfig = config.CreateMap<TEntity, TDataDTO>();
		ConfigureToDTO(toDTOConfig);

		var fromDTOConfig = config.CreateMap<TDataDTO, TEntity>();
		ConfigureFromDTO(fromDTOConfig);
	}
	
	protected virtual void ConfigureToDTO(IMappingExpression<TEntity, TDataDTO> config)
	{
	}

	protected virtual void ConfigureFromDTO(IMappingExpression<TDataDTO, TEntity> config)
	{
	}

	public Type Type { get; } = typeof(TEntity);
	public Type DTOType { get; } = typeof(TDataDTO);
}
