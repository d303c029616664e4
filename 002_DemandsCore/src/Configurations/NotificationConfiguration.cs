using System;
using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация уведомлений
    /// </summary>
    public class NotificationConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Если <c>true</c> отправка уведомлений отключена, иначе <c>false</c>.
        /// </summary>
        public bool Disabled { get; set; }

        /// <summary>
        /// Если <c>true</c> - все уведомления получаются пользователем, для которого они созданы, иначе <c>false</c>.
        /// </summary>
        public bool SendAllToYourself { get; set; }

        /// <summary>
        /// Поставщики данных о реестре уведомлений
        /// </summary>
        public string[] Providers { get; set; }

        /// <summary>
        /// Если <c>true</c> - отписка выполняется при выходе из системы, иначе <c>false</c>.
        /// </summary>
        public bool UnsubscribeOnLogoutEnabled { get; set; } = true;

        /// <summary>
        /// Адрес API Центра интеграции
        /// </summary>
        public string IntegrationCenterApiHost { get; set; }

        /// <summary>
        /// Ключ для работы с API Центра интеграции
        /// </summary>
        public Guid? ApiKey { get; set; }

        /// <summary>
        /// Besides Providers, only UnsubscribeOnLogoutEnabled has a non-default value (true). The
        /// other settings start as false or null.
        /// </summary>
        public NotificationConfiguration()
        {
            // An empty array means no providers and lets callers enumerate without a null check.
            Providers = Array.Empty<string>();
        }
    }
}
