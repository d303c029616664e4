/*
 * Makes the core date-time field converter available in the plugin namespace, passing both
 * optional conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class DateTimeDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.DateTimeDocumentFieldConverter
    {
        public DateTimeDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
