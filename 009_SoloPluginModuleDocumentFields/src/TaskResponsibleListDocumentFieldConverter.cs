/*
 * Makes the core task responsible list field converter available in the plugin namespace, passing
 * both conversion switches unchanged to its base.
 */
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class TaskResponsibleListDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.TaskResponsibleListDocumentFieldConverter
    {
        public TaskResponsibleListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
