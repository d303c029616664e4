using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация хранилища файлов
    /// </summary>
    public class FileStorageConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Путь к директории на диске
        /// </summary>
        public string FolderPath { get; set; }

        /// <summary>
        /// Имя приложения для которого сохраняются файлы (Vacations/UFK/Demands)
        /// </summary>
        public string ApplicationName { get; set; }

        /// <summary>
        /// Host для обращения к FileStorageApi
        /// </summary>
        public string ApiHost { get; set; }

        /// <summary>
        /// Вариант хранилища по умолчанию (OnlineStorage/FileServer)
        /// </summary>
        public string Provider { get; set; } = "OnlineStorage";
    }
}
