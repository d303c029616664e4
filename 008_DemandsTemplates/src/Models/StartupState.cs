/*
 * Holds an initialization flag and a redirect URL as the startup state.
 */
namespace Demands.Templates.Models
{
    /// <summary>
    /// Состояние запуска
    /// </summary>
    public class StartupState
    {
        public bool IsInitialized { get; set; }

        public string RedirectUrl { get; set; }
    }
}
