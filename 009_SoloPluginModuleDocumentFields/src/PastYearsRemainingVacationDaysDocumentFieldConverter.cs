/*
 * Makes the core past years remaining vacation days converter available in the plugin namespace,
 * passing both conversion switches unchanged to its base.
 */
namespace Solo.Plugin.Module.DocumentFields
{
    public class PastYearsRemainingVacationDaysDocumentFieldConverter : Demands.Core.Converters.Public.DocumentFields.PastYearsRemainingVacationDaysDocumentFieldConverter
    {
        public PastYearsRemainingVacationDaysDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
