namespace Demands.Core.Data.DTO.Registries
{
    /// <summary>
    /// Представление стратегии регистрации документов задним числом.
    /// </summary>
    public class RetroactiveRegistrationStrategyDataDTO : DataDTO
    {
        /// <summary>
        /// Тип.
        /// </summary>
        public Model.Registries.RetroactiveRegistrationStrategyType Type { get; set; }

        /// <summary>
        /// Разделитель между номерами документа в выделенном номере.
        /// </summary>
        public string FractionNumberSeparator { get; set; }

        /// <summary>
        /// Количество элементов в резервном пуле.
        /// </summary>
        public int? ReservationCount { get; set; }
	}
}
