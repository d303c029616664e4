using System;
using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация email-рассылок
    /// </summary>
    public class EmailConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Расположение локальной папки
        /// </summary>
        public string PickupDirectoryLocation { get; set; }

        /// <summary>
        /// Адрес отправителя
        /// </summary>
        public string From { get; set; }

        /// <summary>
        /// Сервер SMTP
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Порт сервера SMTP
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Обеспечивает защиту уровня протокола обмена данными
        /// </summary>
        public bool EnableSsl { get; set; }

        /// <summary>
        /// Логин
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Пароль
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// No default value. Stays null unless set.
        /// </summary>
        public string Domain { get; set; }

        public string[] WhiteList { get; set; }

        /// <summary>
        /// WhiteList starts as an empty array, not null, so it can be enumerated without a null
        /// check. Port has no default and stays 0 unless set.
        /// </summary>
        public EmailConfiguration()
        {
            WhiteList = Array.Empty<string>();
        }
    }
}
