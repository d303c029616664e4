using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Параметры команды редактирования распределения ознакомления на документ.
    /// </summary>
    public class EditAcquaintanceDistributionCommandDataDTO : DocumentCommandDataDTO<EditAcquaintanceDistributionCommand>
    {
        /// <summary>
        /// Распределение ознакомления.
        /// </summary>
        public AcquaintanceDistributionDataDTO AcquaintanceDistribution { get; set; } = new AcquaintanceDistributionDataDTO();
    }
}
