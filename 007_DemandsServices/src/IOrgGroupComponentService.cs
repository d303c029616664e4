using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;

namespace Demands.Services;

/// <summary>
/// Сервис компонентов орггрупп: поиск токенов, из которых может состоять компонент группы.
/// </summary>
public interface IOrgGroupComponentService
{
    /// <summary>
    /// Группы токенов (по одной на определение токена) для компонента данного типа, в названии которых
    /// есть каждое слово строки поиска; уже выбранные токены не возвращаются.
    /// </summary>
    Task<List<OrgTokenGroup>> SearchTokens(
        string term, OrgGroupComponentType type, IEnumerable<OrgToken> chosenTokens, ISet<string>? definitions = null);
}
