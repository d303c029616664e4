using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация отображения конфиденциальной информации
    /// </summary>
    [Configuration("ShowSensitiveInformation")]
    public class SensitiveInformationConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Номер факса представителя
        /// </summary>
        public bool Facsimile { get; set; }

        /// <summary>
        /// Реквизиты для представителя сотрудника
        /// </summary>
        public bool PassportAndInsurance { get; set; }
    }
}
