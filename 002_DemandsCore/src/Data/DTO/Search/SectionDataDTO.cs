using System;
using System.Collections.Generic;

using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;


namespace Demands.Core.Data.DTO.Search
{
    /// <summary>
    /// Представляет DTO раздела верхнего меню поиска.
    /// </summary>
    public class SectionDataDTO : EntityDataDTO
    {
        /// <summary>
        /// Имя.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Идентификатор владельца.
        /// </summary>
        public Guid EmployeeId { get; set; }
        /// <summary>
        /// Профиль пользователя.
        /// </summary>
        public ProfileDataDTO Profile { get; set; }
        /// <summary>
        /// Список вкладок.
        /// </summary>
        public List<TabDataDTO> Tabs { get; set; }
        /// <summary>
        /// Список идентификаторов вкладок, в которых необходимо считать основные счетчики.
        /// </summary>
        public List<Guid> PrimaryCounterTabsIds { get; set; }
        /// <summary>
        /// Список идентификаторов вкладок, в которых необходимо считать вторичные счетчики.
        /// </summary>
        public List<Guid> SecondaryCounterTabsIds { get; set; }
        /// <summary>
        /// Список идентификаторов запросов пользователя.
        /// </summary>
        public List<Guid> SuggestedSearchQueriesIds { get; set; }
        /// <summary>
        /// Список определений токенов пользователя с не пустыми значениями свойств IToken.Definition и IToken.Text.
        /// </summary>
        public List<string> SuggestedTokenDefinitions { get; set; }


        /// <summary>
        /// Every list starts empty rather than null, so callers can add tab and query identifiers
        /// or iterate without a null check. A serializer that replaces a list with null from its
        /// input would undo this.
        /// </summary>
        public SectionDataDTO()
        {
            Tabs = new List<TabDataDTO>();
            PrimaryCounterTabsIds = new List<Guid>();
            SecondaryCounterTabsIds = new List<Guid>();
            SuggestedSearchQueriesIds = new List<Guid>();
            SuggestedTokenDefinitions = new List<string>();
        }
    }
}
