/*
 * Makes the generic core list field converter available in the plugin namespace. The type
 * arguments must meet the same constraints as the base: data, view and API DTO types. Both
 * conversion switches pass through unchanged.
 */
using Demands.Application.View.DTO;
using Demands.Core.Converters.Public.DocumentFields;
using Demands.Core.Data.DTO;
using Demands.DTO;

namespace Solo.Plugin.Module.DocumentFields
{
    public class ListDocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO> : Demands.Core.Converters.Public.DocumentFields.ListDocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO>
        where TDataDTO : DataDTO
        where TViewDTO : ViewDTO
        where TApiDTO : ApiDTO
    {
        public ListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
