using System;
using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация об обратной связи
    /// </summary>
    public class FeedbackConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Адреса электронной почты получателя
        /// </summary>
        public string[] Emails { get; set; }

        /// <summary>
        /// Emails starts empty, not null, so an unset list means no recipients.
        /// </summary>
        public FeedbackConfiguration()
        {
            Emails = Array.Empty<string>();
        }
    }
}
