/*
 * Registers maps both ways between enum T, plain and nullable, and EnumValueViewDTO. One converter
 * object per direction serves both the plain and the nullable map.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using System;

namespace Demands.Core.Converters.View
{
	public class EnumValueViewDTOAutomapperConfiguration<T> : IAutomapperConfiguration where T : struct, Enum
	{
		public void Configure(MapperConfigurationExpression config)
		{
			var toDtoConverter = new ToEnumValueViewDTOConverter<T>();
			config.CreateMap<T, EnumValueViewDTO>().ConvertUsing(toDtoConverter);
			config.CreateMap<T?, EnumValueViewDTO>().ConvertUsing(toDtoConverter);
			var fromDtoConverter = new FromEnumValueViewDTOConverter<T>();
			config.CreateMap<EnumValueViewDTO, T>().ConvertUsing(fromDtoConverter);
			config.CreateMap<EnumValueViewDTO, T?>().ConvertUsing(fromDtoConverter);
		}
	}
}
