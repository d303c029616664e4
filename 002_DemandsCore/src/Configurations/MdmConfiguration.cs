using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация Усд/МДМ
    /// </summary>
    public class MdmConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Путь до MDM/Esud Api в формате [http|htpps]://HostName:PortNumber
        /// </summary>
        public string ApiHost { get; set; }
    }
}
