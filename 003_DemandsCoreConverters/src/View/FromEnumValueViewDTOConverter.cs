using AutoMapper;
using Demands.Application.View.DTO;
using System;

namespace Demands.Core.Converters.View
{
	public class FromEnumValueViewDTOConverter<T> : ITypeConverter<EnumValueViewDTO, T>, ITypeConverter<EnumValueViewDTO, T?>
		where T : struct, Enum
	{
		/// <summary>
		/// A screen that sends no value leaves the member as it is.
		/// </summary>
		public T Convert(EnumValueViewDTO source, T destination, ResolutionContext context) => source?.Value == null ? destination : FromViewDTO(source);

		public T? Convert(EnumValueViewDTO source, T? destination, ResolutionContext context)
		{
			// A missing DTO or a null Value gives a null enum instead of throwing.
			if (source?.Value == null)
				return null;
			else return FromViewDTO(source);
		}

		private static T FromViewDTO(EnumValueViewDTO dto) => dto.Value.ToEnum<T>();
	}
}
