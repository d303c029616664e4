/*
 * Makes the core appointment list field converter available in the plugin namespace, passing both
 * optional conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class AppointmentListDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.AppointmentListDocumentFieldConverter
    {
        public AppointmentListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
