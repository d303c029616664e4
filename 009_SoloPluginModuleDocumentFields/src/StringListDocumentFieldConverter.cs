/*
 * Makes the core string list field converter available in the plugin namespace, passing both
 * optional conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class StringListDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.StringListDocumentFieldConverter
    {
        public StringListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
