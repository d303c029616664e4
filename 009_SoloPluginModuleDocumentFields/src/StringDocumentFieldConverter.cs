/*
 * Makes the core string field converter available in the plugin namespace, passing both optional
 * conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class StringDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.StringDocumentFieldConverter
    {
        public StringDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
