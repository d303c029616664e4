/*
 * Makes the core org unit field converter available in the plugin namespace, passing both optional
 * conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class OrgUnitDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.OrgUnitDocumentFieldConverter
    {
        public OrgUnitDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
