/*
 * Converts a field that holds a List of Guids. Only storage changes form, to and from a JSON
 * array, and the view and API methods return the very object they receive.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class GuidListDocumentFieldConverter : DocumentFieldConverter
{
    protected GuidListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(List<Guid>);

    public override string ToDataDTO(object value)
    {
        // The value is serialized as given, with no cast to List<Guid>, so the JSON depends on the
        // runtime object.
        return Json.Serialize(value);
    }

    public override object FromDataDTO(string value)
    {
        // The stored text must be a JSON array of Guid strings.
        return Json.Deserialize<List<Guid>>(value);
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
        // The API value is returned as received and is not parsed from JSON.
        return value;
    }
}
