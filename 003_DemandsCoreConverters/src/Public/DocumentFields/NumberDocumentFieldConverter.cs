/*
 * Converts a field that holds a nullable int. Storage uses its decimal string form, view values
 * pass through unchanged, and API input is coerced to int.
 */
using System;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class NumberDocumentFieldConverter : DocumentFieldConverter
{
    protected NumberDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(int?);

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
        // int.Parse throws FormatException for non-numeric text and OverflowException above the
        // Int32 range, for example "3000000000".
        return value != null ? int.Parse(value) : null;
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
        // Convert.ToInt32 accepts numeric types and numeric strings; null stays null.
        return value != null ? Convert.ToInt32(value) : null;
    }
}
