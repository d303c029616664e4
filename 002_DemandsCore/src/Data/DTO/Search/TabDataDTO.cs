using System;
using System.Collections.Generic;

using Demands.Core.Model.Search;


namespace Demands.Core.Data.DTO.Search
{
    /// <summary>
    /// Представляет DTO вкладки верхнего меню поиска.
    /// </summary>
    public class TabDataDTO : EntityDataDTO
    {
        #region Свойства: Public

        /// <summary>
        /// Имя.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Контент, который будет отображен, при выборе вкладки в меню.
        /// </summary>
        public TabContent Content { get; set; }
        /// <summary>
        /// Стратегия подсчета элементов, которая использовалась при выборке элементов вкладки.
        /// </summary>
        public TabCounterStrategy CounterStrategy { get; set; }
        /// <summary>
        /// Список идентификаторов элементов, требующих внимания пользователя.
        /// </summary>
        public HashSet<Guid> AttentionItemIds { get; set; } = new HashSet<Guid>();
        /// <summary>
        /// Определение сортируемого токена.
        /// </summary>
        public string SortTokenDefinition { get; set; }
        /// <summary>
        /// Направление сортировки.
        /// </summary>
        public SortDirection? SortDirection { get; set; }
        /// <summary>
        /// Поле для сортировки.
        /// </summary>
        public TokenSortField SortField { get; set; }
        /// <summary>
        /// Набор токенов поиска.
        /// </summary>
        public List<TokenDataDTO> Tokens { get; set; }

        #endregion


        #region Конструкторы: Public

        /// <summary>
        /// Tokens starts as an empty list so a tab with no search tokens is iterated as zero
        /// tokens. AttentionItemIds is a set, so adding the same item identifier twice keeps one
        /// entry.
        /// </summary>
        public TabDataDTO() => Tokens = new List<TokenDataDTO>();

        #endregion
    }
}
