using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация штампов организаций
    /// </summary>
    public class OrganizationStampConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Путь к файлу штампов организаций
        /// </summary>
        public string OrganizationStampJsonFilePath { get; set; }
    }
}
