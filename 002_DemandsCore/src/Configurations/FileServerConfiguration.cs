using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация хранения файлов на файловом сервере
    /// </summary>
    public class FileServerConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Путь к локальной директории
        /// </summary>
        public string FilePath { get; set; }
    }
}
