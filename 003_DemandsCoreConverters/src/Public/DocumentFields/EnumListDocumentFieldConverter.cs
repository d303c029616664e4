/*
 * Converts a field that holds a List of enum values T, element by element. Storage is a JSON array
 * of integers, the view gets one EnumValueViewDTO per element, and the API uses member names. No
 * method checks for null, so the list or string passed in must be non-null.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO;
using System.Linq;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class EnumListDocumentFieldConverter<T> : DocumentFieldConverter
    where T : Enum
{
    protected EnumListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(List<EnumValueViewDTO>);

    public override string ToDataDTO(object value)
    {
        // Cast<int> unboxes each element, which succeeds only when T is backed by int. For
        // example, members with values 0 and 2 are stored as [0,2].
        var dataDtoList = ((List<T>)value).Cast<int>().ToList();
        return Json.Serialize(dataDtoList);
    }

    public override object FromDataDTO(string value)
    {
        return Json.Deserialize<List<int>>(value).Cast<T>().ToList();
    }

    public override object ToViewDTO(object value)
    {
        // All element DTOs share this single PossibleValues array.
        var possibleValues = Enum.GetValues(typeof(T)).Cast<T>().Distinct()
            .Select(x => new EnumValueViewDTO { Name = x.GetDisplayName<T>(), Value = x.ToString() }).ToArray();
        return ((List<T>)value).Select(x =>
                new EnumValueViewDTO
                {
                    Name = x.GetDisplayName<T>(),
                    Value = x.ToString(),
                    PossibleValues = possibleValues
                })
            .ToList();
    }

    public override object FromViewDTO(object value)
    {
        // Each Value must be non-null, since it is passed straight to ToEnum.
        return ((List<EnumValueViewDTO>)value).Select(x => x.Value.ToEnum<T>()).ToList();
    }

    public override object ToApiDTO(object value)
    {
        return ((List<T>)value).Select(x => x.ToString()).ToList();
    }

    public override object FromApiDTO(object value)
    {
        // The API input must be a JSON string of member names, while ToApiDTO returns a plain list
        // of names.
        return Json.Deserialize<List<string>>((string)value).Select(x => x.ToEnum<T>()).ToList();
    }
}
