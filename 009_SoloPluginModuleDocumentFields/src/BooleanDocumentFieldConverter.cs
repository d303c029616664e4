/*
 * Makes the core boolean field converter available in the plugin namespace, passing both optional
 * conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class BooleanDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.BooleanDocumentFieldConverter
    {
        public BooleanDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
