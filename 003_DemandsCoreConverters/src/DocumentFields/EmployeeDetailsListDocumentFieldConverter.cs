/*
 * Converts a document field that holds a list of organization employees between three forms. The
 * stored data form is a JSON array of the employees' Ids, resolved back through
 * Organization.ToEmployee. The view form is a list of EmployeeDetailsViewDTO, mapped back through
 * Organization.GetEmployee by each DTO's Id. The API form is always null in both directions. The
 * base constructor gets false for both flags, so neither view nor API conversion is marked as
 * disabled.
 */
using Demands.Application.Public;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;

namespace Demands.Core.Converters.DocumentFields
{
    public class EmployeeDetailsListDocumentFieldConverter : Core.Converters.Public.DocumentFields.DocumentFieldConverter
    {
        public EmployeeDetailsListDocumentFieldConverter() : base(false, false) { }

        public override Type ViewDTOType => typeof(List<EmployeeDetailsViewDTO>);

        public override string ToDataDTO(object value)
        {
            // A null field is stored as a null string, but FromDataDTO turns a null string into an
            // empty list, so null is read back as an empty list.
            if (value == null)
            {
                return null;
            }
            var ids = ((List<Core.Model.Organization.Employee>)value).Select(x => x.Id).ToList();
            return Json.Serialize(ids);
        }

        public override object FromDataDTO(string value)
        {
            if (value == null)
            {
                return new List<Core.Model.Organization.Employee>();
            }
            var ids = Json.Deserialize<List<Guid>>(value);
            // Each stored Id is resolved on its own, so the result has the same count and order as
            // the stored array, duplicates included.
            return ids.Select(id => Organization.ToEmployee(id)).ToList();
        }

        public override object ToViewDTO(object value)
        {
            if (value == null)
            {
                return null;
            }
            return ((List<Core.Model.Organization.Employee>)value).Select(x => x.ToDetailsViewDTO()).ToList();
        }

        public override object FromViewDTO(object value)
        {
            if (value == null)
            {
                return null;
            }
            // The view direction resolves Ids with GetEmployee, while the data direction uses
            // ToEmployee.
            return ((List<EmployeeDetailsViewDTO>)value).Select(x => Organization.GetEmployee(x.Id)).ToList();
        }

        public override object ToApiDTO(object value)
        {
            return null;
        }

        public override object FromApiDTO(object value)
        {
            return null;
        }
    }
}
