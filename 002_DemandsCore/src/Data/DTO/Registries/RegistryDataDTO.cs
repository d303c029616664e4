using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Registries
{
    /// <summary>
    /// Представление реестра.
    /// </summary>
    public class RegistryDataDTO : EntityDataDTO
    {
        /// <summary>
        /// Название.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Описание.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Компоненты номера регистрационно-контрольной карточки.
        /// </summary>
        public List<RegistryNumberComponentDataDTO> NumberComponents { get; set; } = new List<RegistryNumberComponentDataDTO>();

        /// <summary>
        /// Стратегия регистрации документов задним числом.
        /// </summary>
        public RetroactiveRegistrationStrategyDataDTO RetroactiveRegistrationStrategy { get; set; }
    }
}
