/*
 * Converts a field that holds one Guid. Storage uses its string form, and view and API values pass
 * through unchanged.
 */
using System;
using Demands.DTO;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class GuidDocumentFieldConverter : DocumentFieldConverter
{
    protected GuidDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(Guid?);

    public override string ToDataDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        return value.ToString();
    }

    public override object FromDataDTO(string value)
    {
        // The result is either a boxed Guid or null. Text that is not a Guid makes Guid.Parse
        // throw FormatException.
        return value != null ? Guid.Parse(value) : null;
    }

    public override object ToViewDTO(object value)
    {
        return value;
    }

    public override object FromViewDTO(object value)
    {
        return value;
    }

    public override object ToApiDTO(object value)
    {
        return value;
    }

    public override object FromApiDTO(object value)
    {
        // Accepts either a Guid or its string form by parsing ToString. The value must be
        // non-null.
        return Guid.Parse(value.ToString());
    }
}
