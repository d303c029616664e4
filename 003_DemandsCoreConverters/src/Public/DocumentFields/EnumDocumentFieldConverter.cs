/*
 * Converts a field that holds a single enum value of type T. Storage uses an integer string, the
 * view gets a DTO with the display name and all choices, and the API uses the member name. A null
 * input stays null in every direction.
 */
using System;
using System.Linq;
using Demands.Application.View.DTO;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class EnumDocumentFieldConverter<T> : DocumentFieldConverter
    where T : Enum
{
    protected EnumDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(EnumValueViewDTO);

    public override string ToDataDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        // Unboxing to int succeeds only when T is backed by int. For example, a member with value
        // 3 is stored as "3".
        return ((int)value).ToString();
    }

    public override object FromDataDTO(string value)
    {
        if (value == null)
        {
            return null;
        }

        return value.ToEnum<T>();
    }

    public override object ToViewDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        // Enum.GetValues lists aliased members separately, so Distinct keeps one entry per value.
        // The choice list is rebuilt on every call so the view can offer every member.
        var possibleValues = Enum.GetValues(typeof(T)).Cast<T>().Distinct()
            .Select(x => new EnumValueViewDTO { Name = x.GetDisplayName<T>(), Value = x.ToString() }).ToArray();
        return new EnumValueViewDTO
        {
            Name = ((T)value).GetDisplayName<T>(),
            Value = value.ToString(),
            PossibleValues = possibleValues
        };
    }

    public override object FromViewDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        var viewDTO = (EnumValueViewDTO)value;
        if (viewDTO.Value == null)
        {
            // A view DTO with no selected value maps to null instead of reaching ToEnum.
            return null;
        }

        return viewDTO.Value.ToEnum<T>();
    }

    public override object ToApiDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        // This gives the member name rather than its number.
        return value.ToString();
    }

    public override object FromApiDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        // The API value must be a string. A value of any other type throws InvalidCastException.
        return ((string)value).ToEnum<T>();
    }
}
