/*
 * Converts a plain string field. Every conversion returns its input unchanged.
 */
using System;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class StringDocumentFieldConverter : DocumentFieldConverter
{
    protected StringDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(string);

    public override string ToDataDTO(object value)
    {
        // The cast makes a non-string value throw InvalidCastException, while null passes through
        // as null.
        return (string)value;
    }

    public override object FromDataDTO(string value)
    {
        return value;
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
        return value;
    }
}
