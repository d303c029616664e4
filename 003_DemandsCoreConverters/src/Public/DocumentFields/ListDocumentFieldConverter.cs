/*
 * Generic base for fields that hold a List of TObject, where each element is converted by a
 * separately registered DTO converter. Every direction maps the list element by element through
 * ToDTO or FromDTO with the matching DTOConverterMark. Storage and API input add a JSON step
 * around the whole list. The element converter is looked up from the DTOConverter service on every
 * call, by mark, entity type and DTO type.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO;
using Demands.Core.Data.DTO;
using System.Linq;
using Demands.Core.Model.Documents;
using Demands.DTO;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class ListDocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO> : DocumentFieldConverter
    where TDataDTO : DataDTO where TViewDTO : ViewDTO where TApiDTO : ApiDTO
{
    protected ListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(List<TViewDTO>);

    public override string ToDataDTO(object value)
    {
        // Each element becomes a TDataDTO first, and then the whole list is serialized as one JSON
        // array.
        var dataDtoList = ((List<TObject>)value).Select(x => ToDTO<TDataDTO>(x, DTOConverterMark.Data)).ToList();
        return Json.Serialize(dataDtoList);
    }

    public override object FromDataDTO(string value)
    {
        return Json.Deserialize<List<TDataDTO>>(value).Select(x => FromDTO<TDataDTO>(x, DTOConverterMark.Data)).ToList();
    }

    public override object ToViewDTO(object value)
    {
        return ((List<TObject>)value).Select(x => ToDTO<TViewDTO>(x, DTOConverterMark.View)).ToList();
    }

    public override object FromViewDTO(object value)
    {
        return ((List<TViewDTO>)value).Select(x => FromDTO<TViewDTO>(x, DTOConverterMark.View)).ToList();
    }

    public override object ToApiDTO(object value)
    {
        return ((List<TObject>)value).Select(x => ToDTO<TApiDTO>(x, DTOConverterMark.Api)).ToList();
    }

    public override object FromApiDTO(object value)
    {
        // API input arrives as JSON text and is parsed into TApiDTO objects before conversion,
        // while ToApiDTO returns objects, not text.
        return Json.Deserialize<List<TApiDTO>>(value.ToString())
            .Select(x => FromDTO<TApiDTO>(x, DTOConverterMark.Api)).ToList();
    }

    protected static TObject FromDTO<TDTO>(TDTO dto, DTOConverterMark mark)
    {
        // No owning document is passed, so the element converter receives null for it.
        return (TObject)GetConverter<TDTO>(mark).ConvertFromDTO(dto, (Document)null);
    }

    protected static TDTO ToDTO<TDTO>(TObject entity, DTOConverterMark mark)
    {
        return (TDTO)GetConverter<TDTO>(mark).ConvertToDTO(entity);
    }

    private static IDTOConverter GetConverter<TDTO>(DTOConverterMark mark)
    {
        var converters = Service<DTOConverter>.GetInstance().Get(mark, typeof(TObject), typeof(TDTO));
        // Single throws InvalidOperationException when no converter, or more than one, is
        // registered for this mark and type pair.
        return converters.Single();
    }
}
