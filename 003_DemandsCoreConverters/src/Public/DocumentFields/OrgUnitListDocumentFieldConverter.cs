/*
 * Converts a field that holds a List of OrgUnit objects. It stores and sends only their Guids and
 * resolves them back through Organization.GetOrgUnit. No method checks for null, so the list or
 * string passed in must be non-null.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using System.Linq;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class OrgUnitListDocumentFieldConverter : DocumentFieldConverter
{
    protected OrgUnitListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(List<OrgUnitViewDTO>);

    public override string ToDataDTO(object value)
    {
        // For example, units with Ids a and b are stored as the JSON array [a, b], in list order.
        var orgUnitIdList = ((List<OrgUnit>)value).Select(x => x.Id).ToList();
        return Json.Serialize(orgUnitIdList);
    }

    public override object FromDataDTO(string value)
    {
        return Json.Deserialize<List<Guid>>(value).Select(Organization.GetOrgUnit).ToList();
    }

    public override object ToViewDTO(object value)
    {
        return ((List<OrgUnit>)value).Select(x => x.ToViewDTO()).ToList();
    }

    public override object FromViewDTO(object value)
    {
        // Each unit is reloaded by Id, so other fields in the view DTO are ignored.
        return ((List<OrgUnitViewDTO>)value).Select(x => Organization.GetOrgUnit(x.Id)).ToList();
    }

    public override object ToApiDTO(object value)
    {
        return ((List<OrgUnit>)value).Select(x => x.Id).ToList();
    }

    public override object FromApiDTO(object value)
    {
        // API input must be JSON text of a Guid array, while ToApiDTO returns a list of Guids
        // rather than text.
        return Json.Deserialize<List<Guid>>((string)value).Select(Organization.GetOrgUnit).ToList();
    }
}
