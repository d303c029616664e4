namespace Demands.Core.Data.DTO.Search
{
    /// <summary>
    /// DTO-объект пользовательского фильтра
    /// </summary>
    public class SearchQueryDataDTO : EntityDataDTO
    {
        public string Name { get; set; }

        public DateTime CreateTime { get; set; }

        public Guid EmployeeId { get; set; }

        /// <summary>
        /// Набор токенов поискового запроса
        /// </summary>
        public List<TokenDataDTO> Tokens { get; set; }

        /// <summary>
        /// Token list starts empty, so a new filter has no conditions.
        /// </summary>
        public SearchQueryDataDTO()
        {
            Tokens = new List<TokenDataDTO>();
        }
    }
}
