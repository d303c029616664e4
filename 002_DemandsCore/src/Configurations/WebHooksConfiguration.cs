using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация вебхуков
    /// </summary>
    public class WebHooksConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Отключить отправку вебхуков
        /// </summary>
        public bool Disabled { get; set; }
        
        /// <summary>
        /// Путь к Tender management Api в формате [http|htpps]://HostName:PortNumber
        /// </summary>
        public string TenderManagementApiHost { get; set; }
        
        /// <summary>
        /// Путь к сервису Отпусков в формате [http|htpps]://HostName:PortNumber
        /// </summary>
        public string VacationsApiHost { get; set; }

        /// <summary>
        /// Путь к сервису Отчетов по материалам в формате [http|htpps]://HostName:PortNumber
        /// </summary>
        public string MaterialReportsApiHost { get; set; }
        
        /// <summary>
        /// Путь к сервису Списка необходимых материалов в формате [http|htpps]://HostName:PortNumber
        /// </summary>
        public string ListOfMaterialsApiHost { get; set; }

        /// <summary>
        /// Путь к службе интеграции с сервисом Диадок.
        /// </summary>
        public string DiadocIntegrationApiHost { get; set; }
    }
}
