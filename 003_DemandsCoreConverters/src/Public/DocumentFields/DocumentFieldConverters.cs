/*
 * Defines field converters that move a document field value between its model object and three
 * forms: a data string for storage, a view DTO, and an API value. Every converter derives from
 * DocumentFieldConverter, which keeps the two disable flags and gives access to the JSON
 * serializer through the service locator. Appointment and employee fields store only the entity Id
 * and resolve it through Organization. Contractor fields store a whole serialized
 * ContractorDataDTO, although a bare Guid string is also accepted on read. The generic converter
 * hands each direction to the single DTOConverter that is registered for its mark, model type and
 * DTO type.
 */
using System.Globalization;
using Demands.Application;
using Demands.Application.Api;
using Demands.Application.Public;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Contractors;
using Demands.Application.View.DTO.Employees;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Contractors;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.DTO;

namespace Demands.Core.Converters.Public.DocumentFields
{
    /// <summary>
    /// Holds a single appointment and stores only its Id. A null value maps to null in every
    /// direction.
    /// </summary>
    public abstract class AppointmentDocumentFieldConverter : DocumentFieldConverter
    {
        protected AppointmentDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }

        public override Type ViewDTOType => typeof(AppointmentViewDTO);

        public override string ToDataDTO(object value)
        {
            var appointment = (Appointment)value;
            // Guid.ToString writes the hyphenated "D" format, which Guid.Parse in FromDataDTO
            // reads back. Guid.Parse throws FormatException on malformed stored text.
            return appointment?.Id.ToString();
        }

        public override object FromDataDTO(string value)
        {
            return value == null ? null : Organization.GetAppointment(Guid.Parse(value));
        }

        public override object ToViewDTO(object value)
        {
            var dto = (Appointment)value;
            return dto?.ToViewDTO();
        }

        public override object FromViewDTO(object value)
        {
            // The view direction resolves the Id with ToAppointment, while the data direction uses
            // GetAppointment.
            return value == null ? null : Organization.ToAppointment(((AppointmentViewDTO)value).Id);
        }

        public override object ToApiDTO(object value)
        {
            var dto = (Appointment)value;
            // Returns the Id as a boxed Guid, or null when there is no appointment.
            return dto?.Id;
        }

        /// <summary>
        /// Input must be a non-empty string holding a Guid. Any other type, including a boxed Guid,
        /// and any unparsable text give null instead of throwing.
        /// </summary>
        public override object FromApiDTO(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (!(value is string s && !s.IsNullOrEmpty()))
            {
                return null;
            }

            if (Guid.TryParse(s, out var id) == false)
            {
                return null;
            }

            return Organization.ToAppointment(id);
        }
    }

    /// <summary>
    /// Holds a list of appointments and stores it as a JSON array of their Ids.
    /// </summary>
    public abstract class AppointmentListDocumentFieldConverter : DocumentFieldConverter
    {
        protected AppointmentListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }

        public override Type ViewDTOType => typeof(List<AppointmentViewDTO>);

        public override string ToDataDTO(object value)
        {
            // A null list is stored as a null string, but FromDataDTO returns an empty list for a
            // null string.
            if (value == null)
            {
                return null;
            }

            var ids = ((List<Appointment>)value).Select(x => x.Id).ToList();

            return Json.Serialize(ids);
        }

        public override object FromDataDTO(string value)
        {
            if (value == null)
            {
                return new List<Appointment>();
            }

            var ids = Json.Deserialize<List<Guid>>(value);

            return ids.Select(id => Organization.ToAppointment(id)).ToList();
        }

        /// <summary>
        /// There is no null check here, so a null value makes Select throw ArgumentNullException.
        /// FromViewDTO behaves the same way.
        /// </summary>
        public override object ToViewDTO(object value)
        {
            return ((List<Appointment>)value).Select(x => x.ToViewDTO()).ToList();
        }

        public override object FromViewDTO(object value)
        {
            return ((List<AppointmentViewDTO>)value).Select(x => Organization.GetAppointment(x.Id)).ToList();
        }

        /// <summary>
        /// For a null list, the API form is an empty Guid list rather than null.
        /// </summary>
        public override object ToApiDTO(object value)
        {
            if (value == null)
            {
                return new List<Guid>();
            }

            return ((List<Appointment>)value).Select(x => x.Id).ToList();
        }

        public override object FromApiDTO(object value)
        {
            if (value == null)
            {
                return null;
            }

            // Reads the value's ToString text as a JSON array of Guids, so a JSON string such as
            // "[\"<guid>\",\"<guid>\"]" gives a list of two appointments, resolved through
            // ToAppointment.
            var ids = Json.Deserialize<List<Guid>>(value.ToString());
            return ids.Select(id => Organization.ToAppointment(id)).ToList();
        }
    }

    /// <summary>
    /// Holds a nullable bool. The view and API forms pass the value through unchanged.
    /// </summary>
    public abstract class BooleanDocumentFieldConverter : DocumentFieldConverter
    {
        protected BooleanDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }

        public override Type ViewDTOType => typeof(bool?);

        public override string ToDataDTO(object value)
        {
            // bool.ToString writes "True" or "False", which bool.Parse reads back without regard
            // to case.
            return value == null ? null : value.ToString();
        }

        public override object FromDataDTO(string value)
        {
            return value == null ? default(bool?) : bool.Parse(value);
        }

        public override object ToViewDTO(object value)
        {
            return value;
        }

        public override object FromViewDTO(object value)
        {
            return value;
        }

        public override object ToApiDTO(object value)
        {
            return value;
        }

        public override object FromApiDTO(object value)
        {
            // Going through ToString accepts both a boxed bool and a string such as "true". Any
            // other text makes bool.Parse throw FormatException.
            return value == null ? default(bool?) : bool.Parse(value.ToString());
        }
    }

    /// <summary>
    /// Holds a contractor and stores its full ContractorDataDTO as JSON, so the stored value does
    /// not depend on a lookup.
    /// </summary>
    public abstract class ContractorDetailsDocumentFieldConverter : DocumentFieldConverter
    {
        protected ContractorDetailsDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }

        public override Type ViewDTOType => typeof(ContractorDetailsViewDTO);

        public override string ToDataDTO(object value)
        {
            if (value == null)
            {
                return null;
            }

            var contractor = (Contractor)value;
            return Json.Serialize(contractor.ToDataDTO());
        }

        public override object FromDataDTO(string value)
        {
            if (value == null)
            {
                return null;
            }

            // A stored value that parses as a Guid is read as an Id and loaded with GetContractor.
            // Any other text is deserialized as a ContractorDataDTO, so both stored shapes can be
            // read.
            if (Guid.TryParse(value, out var id))
            {
                return Organization.GetContractor(id);
            }
            return Json.Deserialize<ContractorDataDTO>(value).FromDataDTO();
        }

        public override object ToViewDTO(object value)
        {
            // No null check: a null value throws NullReferenceException only if the
            // ToDetailsViewDTO extension dereferences its argument. ToApiDTO below is the same.
            return ((Contractor)value).ToDetailsViewDTO();
        }

        public override object FromViewDTO(object value)
        {
            var viewDTO = (ContractorDetailsViewDTO)value;
            return viewDTO?.FromViewDTO();
        }

        public override object ToApiDTO(object value)
        {
            return ((Contractor)value).ToApiDTO();
        }

        /// <summary>
        /// Accepts three shapes in order: a ContractorApiDTO instance, which is converted directly;
        /// text that parses as a Guid, which is loaded by Id; and anything else, whose ToString is
        /// deserialized as a ContractorApiDTO.
        /// </summary>
        public override object FromApiDTO(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is ContractorApiDTO apiDTO)
            {
                return apiDTO.FromApiDTO();
            }

            var valueString = value.ToString();

            if (Guid.TryParse(valueString, out var id))
            {
                return Organization.GetContractor(id);
            }
            return Json.Deserialize<ContractorApiDTO>(valueString).FromApiDTO();
        }
    }

    /// <summary>
    /// Same storage and API rules as ContractorDetailsDocumentFieldConverter, but the view form is
    /// the shorter ContractorViewDTO.
    /// </summary>
    public abstract class ContractorDocumentFieldConverter : DocumentFieldConverter
    {
        protected ContractorDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }

        public override Type ViewDTOType => typeof(ContractorViewDTO);

        public override string ToDataDTO(object value)
        {
            if (value == null)
            {
                return null;
            }

            var contractor = (Contractor)value;
            return Json.Serialize(contractor.ToDataDTO());
        }

        public override object FromDataDTO(string value)
        {
            if (value == null)
            {
                return null;
            }

            if (Guid.TryParse(value, out var id))
            {
                return Organization.GetContractor(id);
            }
            return Json.Deserialize<ContractorDataDTO>(value).FromDataDTO();
        }

        public override object ToViewDTO(object value)
        {
            return ((Contractor)value).ToViewDTO();
        }

        public override object FromViewDTO(object value)
        {
            var viewDTO = (ContractorViewDTO)value;
            return viewDTO?.FromViewDTO();
        }

        public override object ToApiDTO(object value)
        {
            return ((Contractor)value).ToApiDTO();
        }

        public override object FromApiDTO(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is ContractorApiDTO apiDTO)
            {
                return apiDTO.FromApiDTO();
            }

            var valueString = value.ToString();

            if (Guid.TryParse(valueString, out var id))
            {
                return Organization.GetContractor(id);
            }
            return Json.Deserialize<ContractorApiDTO>(valueString).FromApiDTO();
        }
    }

    /// <summary>
    /// Holds a list of contractors, stored as a JSON array of full ContractorDataDTO objects rather
    /// than Ids. The constructor always passes false for the API flag, yet both API methods return
    /// null.
    /// </summary>
    public abstract class ContractorListDocumentFieldConverter : DocumentFieldConverter
    {
        protected ContractorListDocumentFieldConverter(bool disableViewConvert = false) : base(disableViewConvert, false)
        {
        }

        public override Type ViewDTOType => typeof(List<ContractorViewDTO>);

        public override string ToDataDTO(object value)
        {
            // Neither direction checks for null. A null list makes Select throw
            // ArgumentNullException, and FromDataDTO relies on the serializer's result for a null
            // string.
            var dtos = ((List<Contractor>)value).Select(x => x.ToDataDTO()).ToList();
            return Json.Serialize(dtos);
        }

        public override object FromDataDTO(string value)
        {
            var dtos = Json.Deserialize<List<ContractorDataDTO>>(value);
            return dtos.Select(x => x.FromDataDTO()).ToList();
        }

        public override object ToViewDTO(object value)
        {
            return ((List<Contractor>)value).Select(x => x.ToViewDTO()).ToList();
        }

        public override object FromViewDTO(object value)
        {
            return ((List<ContractorViewDTO>)value).Select(x => x.FromViewDTO()).ToList();
        }

        public override object FromApiDTO(object value)
        {
            return null;
        }

        public override object ToApiDTO(object value)
        {
            return null;
        }
    }

    /// <summary>
    /// Holds a nullable DateTime. The view and API forms pass the value through unchanged.
    /// </summary>
    public abstract class DateTimeDocumentFieldConverter : DocumentFieldConverter
    {
        protected DateTimeDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }

        public override Type ViewDTOType => typeof(DateTime?);

        public override string ToDataDTO(object value)
        {
            var dateTime = (DateTime?)value;
            // The invariant culture keeps the text independent of the server culture. The general
            // "G" pattern it uses has no fractional seconds and no time zone, so milliseconds are
            // lost and the parsed value comes back with DateTimeKind.Unspecified.
            return dateTime == null ? null : dateTime.Value.ToString(CultureInfo.InvariantCulture);
        }

        public override object FromDataDTO(string value)
        {
            return value == null ? default(DateTime?) : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }

        public override object ToViewDTO(object value)
        {
            return value;
        }

        public override object FromViewDTO(object value)
        {
            return value;
        }

        public override object ToApiDTO(object value)
        {
            return value;
        }

        public override object FromApiDTO(object value)
        {
            return value;
        }
    }

    /// <summary>
    /// Holds a list of DateTime values. The whole list is handed to the JSON serializer, so the
    /// stored date format is the serializer's. Every other direction passes the value through
    /// unchanged.
    /// </summary>
    public abstract class DateTimeListDocumentFieldConverter : DocumentFieldConverter
    {
        protected DateTimeListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }

        public override Type ViewDTOType => typeof(List<DateTime>);

        public override string ToDataDTO(object value)
        {
            return Json.Serialize(value);
        }

        public override object FromDataDTO(string value)
        {
            return Json.Deserialize<List<DateTime>>(value);
        }

        public override object ToViewDTO(object value)
        {
            return value;
        }

        public override object FromViewDTO(object value)
        {
            return value;
        }

        public override object ToApiDTO(object value)
        {
            return value;
        }

        public override object FromApiDTO(object value)
        {
            return value;
        }
    }

    /// <summary>
    /// Holds a nullable decimal. The view and API forms pass the value through unchanged.
    /// </summary>
    public abstract class DecimalDocumentFieldConverter : DocumentFieldConverter
    {
        protected DecimalDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }

        public override Type ViewDTOType => typeof(decimal?);

        public override string ToDataDTO(object value)
        {
            // Unlike the DateTime converter, both ToString here and decimal.Parse below use the
            // current culture. A stored value only reads back correctly if the decimal separator
            // is the same at write and read time.
            return value == null ? null : value.ToString();
        }

        public override object FromDataDTO(string value)
        {
            // A null, empty or whitespace-only string gives null instead of a parse error.
            return value.IsNullOrWhiteSpace() == false ? decimal.Parse(value) : (decimal?)null;
        }

        public override object ToViewDTO(object value)
        {
            return value;
        }

        public override object FromViewDTO(object value)
        {
            return value;
        }

        public override object ToApiDTO(object value)
        {
            return value;
        }

        public override object FromApiDTO(object value)
        {
            // Convert.ToDecimal accepts numeric types and numeric strings in the current culture.
            // It throws FormatException on non-numeric text and OverflowException on out-of-range
            // values.
            return value == null ? null : Convert.ToDecimal(value);
        }
    }

    /// <summary>
    /// Common base for every converter. It exposes the type of the view form and two flags that
    /// callers can read to skip the view or API conversion. Subclasses must implement all six
    /// conversions; the data form is always a string, the others are untyped objects.
    /// </summary>
    public abstract class DocumentFieldConverter : IDocumentFieldConverter
    {
        protected DocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        {
            DisableViewConvert = disableViewConvert;
            DisableApiConvert = disableApiConvert;
        }
        
        /// <summary>
        /// Resolved from the service locator on every access rather than cached, so the registered
        /// serializer must exist before any conversion runs.
        /// </summary>
        protected IJsonSerializer Json => Service<IJsonSerializer>.GetInstance();

        public abstract Type ViewDTOType { get; }

        public bool DisableViewConvert { get; }

        public bool DisableApiConvert { get; }

        public abstract string ToDataDTO(object value);

        public abstract object FromDataDTO(string value);

        public abstract object ToViewDTO(object value);

        public abstract object FromViewDTO(object value);

        public abstract object ToApiDTO(object value);

        public abstract object FromApiDTO(object value);
    }

    /// <summary>
    /// Generic converter that writes no mapping code of its own. Each direction looks up the one
    /// IDTOConverter registered for its mark (Data, View or Api), the model type TObject and the
    /// target DTO type, and lets it do the mapping.
    /// </summary>
    public class DocumentFieldConverter<TObject, TDataDTO, TViewDTO, TApiDTO> : DocumentFieldConverter
        where TDataDTO : DataDTO 
        where TViewDTO : ViewDTO
        where TApiDTO : ApiDTO
    {
        public DocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
            : base(disableViewConvert, disableApiConvert)
        {
            
        }
        public override Type ViewDTOType => typeof(TViewDTO);

        public override string ToDataDTO(object value)
        {
            if (value == null)
            {
                return null;
            }
            // The data form is the registered Data converter's TDataDTO serialized to JSON, and
            // FromDataDTO reverses this.
            var dto = ToDTO<TDataDTO>((TObject)value, DTOConverterMark.Data);
            return Json.Serialize(dto);
        }

        public override object FromDataDTO(string value)
        {
            if (value == null)
            {
                return null;
            }

            return FromDTO(Json.Deserialize<TDataDTO>(value), DTOConverterMark.Data);
        }

        public override object ToViewDTO(object value)
        {
            return value == null ? null : ToDTO<TViewDTO>((TObject)value, DTOConverterMark.View);
        }

        public override object FromViewDTO(object value)
        {
            return value == null ? null : FromDTO((TViewDTO)value, DTOConverterMark.View);
        }

        public override object ToApiDTO(object value)
        {
            return value == null ? null : ToDTO<TApiDTO>((TObject)value, DTOConverterMark.Api);
        }

        public override object FromApiDTO(object value)
        {
            if (value == null)
            {
                return null;
            }

            // Unlike FromViewDTO, which casts the object directly, API input is taken from
            // value.ToString() and deserialized as JSON into TApiDTO.
            return FromDTO(Json.Deserialize<TApiDTO>(value.ToString()), DTOConverterMark.Api);
        }
        
        protected static TObject FromDTO<TDTO>(TDTO dto, DTOConverterMark mark)
        {
            // No Document is passed to the converter, so DTO converters used here must cope with a
            // null document.
            return (TObject)GetConverter<TDTO>(mark).ConvertFromDTO(dto, (Document)null);
        }

        protected static TDTO ToDTO<TDTO>(TObject entity, DTOConverterMark mark)
        {
            return (TDTO)GetConverter<TDTO>(mark).ConvertToDTO(entity);
        }

        /// <summary>
        /// Single requires exactly one registration for the mark and type pair. Zero or several
        /// matches throw InvalidOperationException.
        /// </summary>
        static IDTOConverter GetConverter<TDTO>(DTOConverterMark mark)
        {
            return Service<DTOConverter>.GetInstance().Get(mark, typeof(TObject), typeof(TDTO)).Single();
        }
    }

    /// <summary>
    /// Holds a single employee and stores only its Id, in the same way as the appointment
    /// converter.
    /// </summary>
    public abstract class EmployeeDocumentFieldConverter : DocumentFieldConverter
    {
        protected EmployeeDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }

        public override Type ViewDTOType => typeof(EmployeeViewDTO);

        public override string ToDataDTO(object value)
        {
            var employee = (Core.Model.Organization.Employee)value;
            return employee?.Id.ToString();
        }

        public override object FromDataDTO(string value)
        {
            return value == null ? null : Organization.GetEmployee(Guid.Parse(value));
        }

        public override object ToViewDTO(object value)
        {
            var dto = (Core.Model.Organization.Employee)value;
            return dto?.ToViewDTO();
        }

        public override object FromViewDTO(object value)
        {
            // The view direction resolves the Id with ToEmployee, while the data direction uses
            // GetEmployee.
            return value == null ? null : Organization.ToEmployee(((EmployeeViewDTO)value).Id);
        }

        public override object ToApiDTO(object value)
        {
            var dto = (Core.Model.Organization.Employee)value;
            return dto?.Id;
        }

        public override object FromApiDTO(object value)
        {
            // The value is cast straight to Guid?, so null and a boxed Guid such as ToApiDTO
            // returns both work. A string throws InvalidCastException.
            return Organization.ToEmployee((Guid?)value);
        }
    }
}
