/*
 * Makes the core contractor field converter available in the plugin namespace, passing both
 * optional conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class ContractorDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.ContractorDocumentFieldConverter
    {
        public ContractorDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
