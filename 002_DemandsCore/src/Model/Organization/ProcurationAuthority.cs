namespace Demands.Core.Model.Organization;

/// <summary>
/// One authority granted by a procuration. A procuration counts as machine readable only when it
/// has at least one of these.
/// </summary>
public class ProcurationAuthority
{
    /// <summary>
    /// Код полномочия
    /// </summary>
    /// <remarks>
    /// Укаказывается с суффиксом полномочия
    ///  f + (y || n) + 6 символов
    /// </remarks>
    public string Code { get; set; }

    /// <summary>
    /// Описание полномочия
    /// </summary>
    public string Description { get; set; }
}
