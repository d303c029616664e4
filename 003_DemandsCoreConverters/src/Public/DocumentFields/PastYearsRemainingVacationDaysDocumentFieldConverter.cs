/*
 * Converts a field that holds a Dictionary<int, int>. It is stored as JSON, and the dictionary
 * itself passes through to the view and the API.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class PastYearsRemainingVacationDaysDocumentFieldConverter : DocumentFieldConverter
{
    protected PastYearsRemainingVacationDaysDocumentFieldConverter(bool disableViewConvert = false,
        bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(Dictionary<int, int>);

    public override string ToDataDTO(object value)
    {
        return Json.Serialize(value);
    }

    public override object FromDataDTO(string value)
    {
        return Json.Deserialize<Dictionary<int, int>>(value);
    }

    public override object ToViewDTO(object value)
    {
        return value;
    }

    public override object FromViewDTO(object value)
    {
        // The cast makes a view value of any other type throw InvalidCastException here.
        return (Dictionary<int, int>)value;
    }

    public override object ToApiDTO(object value)
    {
        return value;
    }

    public override object FromApiDTO(object value)
    {
        // API input is parsed as JSON from its string form, whereas ToApiDTO returns the
        // dictionary object unchanged.
        return Json.Deserialize<Dictionary<int, int>>(value.ToString());
    }
}
