/*
 * Converts a field that holds a List of strings. Storage is a JSON array, and the view and API
 * methods return the received object itself, so both sides share one list instance.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class StringListDocumentFieldConverter : DocumentFieldConverter
{
    protected StringListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(List<string>);

    public override string ToDataDTO(object value)
    {
        return Json.Serialize(value);
    }

    public override object FromDataDTO(string value)
    {
        // The stored text must be a JSON array of strings, for example ["a","b"].
        return Json.Deserialize<List<string>>(value);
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
