/*
 * Makes the core registry field converter available in the plugin namespace through a
 * parameterless constructor that takes no switches.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class RegistryDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.RegistryDocumentFieldConverter
    {
        public RegistryDocumentFieldConverter()
        {
        }
    }
}
