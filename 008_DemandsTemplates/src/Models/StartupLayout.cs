using Demands.Services.Templates;

namespace Demands.Templates.Models
{
    /// <summary>
    /// Макет документа запуска
    /// </summary>
    public class StartupLayout : Template
    {
        /// <summary>
        /// Состояние запуска
        /// </summary>
        public StartupState StartupState { get; set; }

        /// <summary>
        /// Holds the startup state for the layout to render.
        /// </summary>
        public StartupLayout(StartupState startupState)
        {
            StartupState = startupState;
        }
    }
}
