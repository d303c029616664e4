/*
 * Makes the core contractor list field converter available in the plugin namespace, forwarding
 * only the view switch to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class ContractorListDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.ContractorListDocumentFieldConverter
    {
        public ContractorListDocumentFieldConverter(bool disableViewConvert = false) : base(disableViewConvert)
        {
        }
    }
}
