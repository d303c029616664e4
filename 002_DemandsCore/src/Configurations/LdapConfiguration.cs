using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация LDAP
    /// </summary>
    public class LdapConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Домен подключения Ldap
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Имя учетной записи Ldap
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// Пароль учетной записи Ldap
        /// </summary>
        public string AccountPassword { get; set; }
    }
}
