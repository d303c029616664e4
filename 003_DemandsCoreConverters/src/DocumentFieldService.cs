using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application;

namespace Demands.Core.Converters
{
    /// <summary>
    /// Converts the custom fields of a document through the field converters that the registered
    /// providers give for its type: a provider scoped to the type wins over a general one for the
    /// same field name. A field that no converter knows keeps its value (its text in the stored form).
    /// </summary>
    public class DocumentFieldService(IEnumerable<IDocumentFieldConverterProvider> providers) : IDocumentFieldService
    {
        public Dictionary<string, string> ConvertToDataDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields)
        {
            var converters = GetConverters(documentTypeId);
            return customFields.ToDictionary(x => x.Key, x => converters.TryGetValue(x.Key, out var converter) ? converter.ToDataDTO(x.Value) : x.Value?.ToString());
        }

        public Dictionary<string, object> ConvertFromDataDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, string>> customFields)
        {
            var converters = GetConverters(documentTypeId);
            return customFields.ToDictionary(x => x.Key, x => converters.TryGetValue(x.Key, out var converter) ? converter.FromDataDTO(x.Value) : x.Value);
        }

        public Dictionary<string, object> ConvertToViewDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields) =>
            Convert(documentTypeId, customFields, x => !x.DisableViewConvert, (converter, value) => converter.ToViewDTO(value));

        public Dictionary<string, object> ConvertFromViewDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields) =>
            Convert(documentTypeId, customFields, x => !x.DisableViewConvert, (converter, value) => converter.FromViewDTO(value));

        public Dictionary<string, object> ConvertToApiDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> fields) =>
            Convert(documentTypeId, fields, x => !x.DisableApiConvert, (converter, value) => converter.ToApiDTO(value));

        public Dictionary<string, object> ConvertFromApiDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> fieldsDTO) =>
            Convert(documentTypeId, fieldsDTO, x => !x.DisableApiConvert, (converter, value) => converter.FromApiDTO(value));

        /// <summary>
        /// The screen type of the field; a field without a converter is shown as text.
        /// </summary>
        public Type GetViewDTOType(Guid documentTypeId, string fieldName) =>
            GetConverters(documentTypeId).TryGetValue(fieldName, out var converter) ? converter.ViewDTOType : typeof(string);

        /// <summary>
        /// A converter whose direction is disabled leaves the value as it is.
        /// </summary>
        private Dictionary<string, object> Convert(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> fields,
            Func<IDocumentFieldConverter, bool> enabled, Func<IDocumentFieldConverter, object, object> convert)
        {
            var converters = GetConverters(documentTypeId);
            return fields.ToDictionary(x => x.Key,
                x => converters.TryGetValue(x.Key, out var converter) && enabled(converter) ? convert(converter, x.Value) : x.Value);
        }

        private Dictionary<string, IDocumentFieldConverter> GetConverters(Guid documentTypeId)
        {
            var result = new Dictionary<string, IDocumentFieldConverter>();
            foreach (var provider in providers.Where(x => x.DocumentTypeId == null).Concat(providers.Where(x => x.DocumentTypeId == documentTypeId)))
            {
                foreach (var (name, converter) in provider.Get())
                {
                    result[name] = converter;
                }
            }

            return result;
        }
    }
}
