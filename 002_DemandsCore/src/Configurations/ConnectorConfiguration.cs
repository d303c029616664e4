using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация Диадок
    /// </summary>
    public class ConnectorConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Ссылка на Connector Api
        /// </summary>
        public string ApiHost { get; set; }

        /// <summary>
        /// Использовать заглушку
        /// </summary>
        public bool UseFakes { get; set; }

        /// <summary>
        /// Endpoint's path for Diadoc integration
        /// </summary>
        public string WebHookUrlPath { get; set; } = "integration/api/connector";
    }
}
