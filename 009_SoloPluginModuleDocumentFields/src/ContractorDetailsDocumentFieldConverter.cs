/*
 * Makes the core contractor details field converter available in the plugin namespace, passing
 * both conversion switches unchanged to its base.
 */
namespace Solo.Plugin.Module.DocumentFields
{
    public class ContractorDetailsDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.ContractorDetailsDocumentFieldConverter
    {
        public ContractorDetailsDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
