/*
 * Makes the core appointment field converter available in the plugin namespace, passing both
 * optional conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class AppointmentDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.AppointmentDocumentFieldConverter
    {
        public AppointmentDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
