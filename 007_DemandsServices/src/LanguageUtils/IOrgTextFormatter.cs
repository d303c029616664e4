using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services.LanguageUtils;

/// <summary>
/// Форматирование наименование организационных единиц
/// </summary>
public interface IOrgTextFormatter
{
    /// <summary>
    /// Returns the org unit name in the genitive case.
    /// </summary>
    string GetGenetiveOrgUnitName(OrgUnit orgUnit);

    /// <summary>
    /// Получает название подразделения в родительном падеже
    /// </summary>
    /// <remarks>
    /// Используется для написания преамбул
    /// </remarks>
    /// <param name="orgUnits">Оргюниты</param>
    /// <returns></returns>
    string GetCombinedOrgUnitNames(IEnumerable<OrgUnit> orgUnits);

    /// <summary>
    /// Получает название активного и универсального руководителя с его подразделением
    /// </summary>
    /// <remarks>
    /// Используется для написания Уреза
    /// </remarks>
    /// <param name="appointments">Список замещений</param>
    /// <returns></returns>
    List<string> GetOrgUnitNameGroups(IEnumerable<Appointment> appointments);

    /// <summary>
    /// Same grouping as the appointment overload, but taking the org units directly.
    /// </summary>
    List<string> GetOrgUnitNameGroups(IEnumerable<OrgUnit> orgUnits);
}
