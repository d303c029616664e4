/*
 * A provider maps string keys to field converters, optionally for one document type. Each
 * converter translates a value to and from a stored string, a view form and an API form, and has
 * flags to turn off the view or API conversion.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application
{
    public interface IDocumentFieldConverter
    {
        bool DisableViewConvert { get; }
        bool DisableApiConvert { get; }
        Type ViewDTOType { get; }

        string ToDataDTO(object value);
        object FromDataDTO(string value);
        object ToViewDTO(object value);
        object FromViewDTO(object value);
        object ToApiDTO(object value);
        object FromApiDTO(object value);
    }

    public interface IDocumentFieldConverterProvider
    {
        Guid? DocumentTypeId { get; }
        Dictionary<string, IDocumentFieldConverter> Get();
    }
}
