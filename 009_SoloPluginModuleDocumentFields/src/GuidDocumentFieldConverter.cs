/*
 * Makes the core GUID field converter available in the plugin namespace, passing both optional
 * conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class GuidDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.GuidDocumentFieldConverter
    {
        public GuidDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
