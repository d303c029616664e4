/*
 * Makes the core employee field converter available in the plugin namespace, passing both optional
 * conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class EmployeeDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.EmployeeDocumentFieldConverter
    {
        public EmployeeDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
