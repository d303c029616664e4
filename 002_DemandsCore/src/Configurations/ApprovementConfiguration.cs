using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация "Отправка на согласнование"
    /// </summary>
    public class ApprovementConfiguration : ICustomConfiguration
    {
        /// <summary>
        ///     Руководитель является согласующим руководителя сотрудника
        /// </summary>
        public bool RatifierIsSupervisorOfReceivers { get; set; } = true;
    }
}
