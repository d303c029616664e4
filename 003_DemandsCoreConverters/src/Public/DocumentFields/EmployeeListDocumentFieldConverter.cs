/*
 * Converts a document field that holds a list of Employee objects to and from stored JSON, view
 * DTOs and API values. Storage and the API carry only employee Guids, and the reverse conversions
 * rebuild Employee objects through the Organization lookups. Null handling depends on the
 * direction: a null stored string or a null value sent to the API becomes an empty list, and the
 * other directions keep null.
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

public abstract class EmployeeListDocumentFieldConverter : DocumentFieldConverter
{
    protected EmployeeListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(
        disableViewConvert, disableApiConvert)
    {
    }

    public override Type ViewDTOType => typeof(List<EmployeeViewDTO>);

    public override string ToDataDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        // Only the Ids are kept, in list order. For example, two employees serialize as a JSON
        // array of their two Guids.
        var employeeIdList = ((List<Employee>)value).Select(x => x.Id).ToList();
        return Json.Serialize(employeeIdList);
    }

    public override object FromDataDTO(string value)
    {
        if (value == null)
        {
            // A missing stored value yields an empty list rather than null, so readers can iterate
            // over it without a null check.
            return new List<Employee>();
        }

        return Json.Deserialize<List<Guid>>(value).Select(id => Organization.ToEmployee(id)).ToList();
    }

    public override object ToViewDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        return ((List<Employee>)value).Select(x => x.ToViewDTO()).ToList();
    }

    public override object FromViewDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        // Each employee is looked up by the view DTO's Id, and any other fields the view sends are
        // ignored.
        return ((List<EmployeeViewDTO>)value).Select(x => Organization.GetEmployee(x.Id)).ToList();
    }

    public override object ToApiDTO(object value)
    {
        if (value == null)
        {
            return new List<Guid>();
        }

        return ((List<Employee>)value).Select(x => x.Id).ToList();
    }

    public override object FromApiDTO(object value)
    {
        if (value == null)
        {
            return null;
        }

        // The API value is expected as JSON text of a Guid array, and ToString is taken before
        // parsing.
        return Json.Deserialize<List<Guid>>(value.ToString()).Select(id => Organization.ToEmployee(id)).ToList();
    }
}
