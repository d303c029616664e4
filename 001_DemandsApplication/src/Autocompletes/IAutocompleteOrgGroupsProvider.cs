using System;
using System.Collections.Generic;

namespace Demands.Application.Autocompletes
{
    /// <summary>
    /// Supplies org group kinds used by autocompletes.
    /// </summary>
    public interface IAutocompleteOrgGroupsProvider
    {
        /// <summary>
        /// Получение видов групп реестров в подразделении по умолчанию
        /// </summary>
        /// <returns>Список уникальных Id вида группы реестров</returns>
        List<Guid> GetDefaultOrgGroupsIds();
    }
}
