namespace Demands.Application.View.DTO;

/// <summary>
/// Members carry no explicit numbers, so ByOrder is the default value (zero) of an unset field.
/// </summary>
public enum CommandDisplayBehavior
{
    /// <summary>
    /// На основе настройки "Порядок в списке" пользовательского интерфейса
    /// </summary>
    ByOrder,

    /// <summary>
    /// Закреплено внизу пользовательского интерфейса
    /// </summary>
    Pinned,

    /// <summary>
    /// Развертывается в контекстном меню пользовательского интерфейса
    /// </summary>
    Collapsed,

    // Aliases: names other parts use for the members above (same values).
    Visible = ByOrder // returned by 003 DocumentCommandViewDTOConverter: shown in list order, the default
}
