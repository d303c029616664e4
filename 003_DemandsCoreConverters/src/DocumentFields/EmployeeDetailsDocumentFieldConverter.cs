/*
 * Converts an employee document field between the Employee entity, a stored text form holding the
 * employee's Guid, and an EmployeeDetailsViewDTO. Reading back from either form looks the employee
 * up through Organization by id. Both API directions return null, so this field takes no part in
 * API conversion.
 */
using System;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Converters.Public.DocumentFields;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.DocumentFields
{
    public class EmployeeDetailsDocumentFieldConverter : DocumentFieldConverter
    {
        public EmployeeDetailsDocumentFieldConverter() : base(false, true)
        {
        }

        public override Type ViewDTOType => typeof(EmployeeDetailsViewDTO);

        public override string ToDataDTO(object value)
        {
            // A null value gives a null string; a non-null value that is not an Employee throws
            // InvalidCastException.
            Employee entity = (Employee) value;
            return entity?.Id.ToString();
        }

        public override object FromDataDTO(string value)
        {
            // Null text stays null; text that is not a valid Guid makes Guid.Parse throw
            // FormatException.
            return value != null ? Organization.GetEmployee(Guid.Parse(value)) : null;
        }

        public override object ToViewDTO(object value)
        {
            Employee entity = (Employee) value;
            return entity?.ToDetailsViewDTO();
        }

        public override object FromViewDTO(object value)
        {
            // Only the DTO's Id is read; the entity is fetched again by that id.
            return value == null ? null : Organization.ToEmployee(((EmployeeDetailsViewDTO) value).Id);
        }

        public override object ToApiDTO(object value)
        {
            // Both API directions return null, whatever the input.
            return null;
        }

        public override object FromApiDTO(object value)
        {
            return null;
        }
    }
}
