using Demands.Core.Model.Search;


namespace Demands.Core.Data.DTO.Search
{
    /// <summary>
    /// Представляет DTO токена поиска.
    /// </summary>
    public class TokenDataDTO : DataDTO, IToken
    {
        /// <summary>
        /// Идентификатор токена.
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// Является ли токен отрицательным.
        /// </summary>
        public bool IsNegative { get; set; }
        /// <summary>
        /// Определение токена.
        /// </summary>
        public string Definition { get; set; }
        /// <summary>
        /// Текст токена.
        /// </summary>
        public string Text { get; set; }
    }
}
