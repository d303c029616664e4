/*
 * Turns an enum value into an EnumValueViewDTO that holds its display name and its ToString text.
 * A null nullable enum gives null instead of a DTO.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using System;

namespace Demands.Core.Converters.View
{
	public class ToEnumValueViewDTOConverter<T> : ITypeConverter<T, EnumValueViewDTO>
		, ITypeConverter<T?, EnumValueViewDTO>
		where T : struct, Enum
    {
        public EnumValueViewDTO Convert(T source, EnumValueViewDTO destination, ResolutionContext context) => ToViewDTO(source);

        public EnumValueViewDTO Convert(T? source, EnumValueViewDTO destination, ResolutionContext context)
        {
			if (source.HasValue)
				return ToViewDTO(source.Value);
			else return null;
        }

        /// <summary>
        /// ToString gives the member name, or the number for an undefined non-flags value; for
        /// example, 7 becomes "7".
        /// </summary>
        private static EnumValueViewDTO ToViewDTO(T value) =>
            new EnumValueViewDTO
            {
                Name = value.GetDisplayName(),
                Value = value.ToString(),
            };
	}
}
