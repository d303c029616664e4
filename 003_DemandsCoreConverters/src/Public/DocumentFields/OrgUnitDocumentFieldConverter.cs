/*
 * Converts a field that holds one OrgUnit. Storage keeps the unit's Guid as a string, the view
 * gets an OrgUnitViewDTO, and the API carries a nullable Guid. Reverse conversions resolve the
 * unit through Organization: GetOrgUnit for stored values and ToOrgUnit for view and API values.
 */
using System;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class OrgUnitDocumentFieldConverter : DocumentFieldConverter
{
    protected OrgUnitDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(OrgUnitViewDTO);

    public override string ToDataDTO(object value)
    {
        var entity = (OrgUnit)value;
        if (entity == null)
        {
            return null;
        }

        return entity.Id.ToString();
    }

    public override object FromDataDTO(string value)
    {
        return value != null ? Organization.GetOrgUnit(Guid.Parse(value)) : null;
    }

    public override object ToViewDTO(object value)
    {
        var entity = (OrgUnit)value;
        if (entity == null)
        {
            return null;
        }

        return entity.ToViewDTO();
    }

    public override object FromViewDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        // The unit is found by the view DTO's Id alone.
        return Organization.ToOrgUnit(((OrgUnitViewDTO)value).Id);
    }

    public override object ToApiDTO(object value)
    {
        // Returns null for a null unit and otherwise the unit's Id, boxed as Guid?.
        return ((OrgUnit)value)?.Id;
    }

    public override object FromApiDTO(object value)
    {
        // The unboxing cast accepts a boxed Guid or null. Any other type, such as a Guid string,
        // throws InvalidCastException.
        return Organization.ToOrgUnit((Guid?)value);
    }
}
