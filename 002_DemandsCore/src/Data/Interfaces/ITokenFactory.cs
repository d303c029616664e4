using Demands.Core.Model.Search;

namespace Demands.Core.Data.Interfaces
{
    public interface ITokenFactory
    {
        /// <summary>
        /// Токен, фильтрующий на вкладке "Мои поручения и указания" в документе. Это распорядительные документы, 
        /// где текущий сотрудник имеет контроль со статусом контроля "На исполнении" или "Проверено". Или является исполнителем.
        /// </summary>
        public Token OrdersAndDirectivesToken { get; }

        /// <summary>
        /// Токен, фильтрующий на вкладке "Мои поручения и указания" в документе. Это все документы, кроме распорядительных, 
        /// где текущий сотрудник имеет контроль со статусом контроля "На исполнении" или "Проверено". Или является исполнителем.
        /// </summary>
        public Token SubstitutionOrdersAndDirectivesToken { get; }

        /// <summary>
        /// Nullable enum overload; the T overload below takes a non-null enum value.
        /// </summary>
        Token Create<T>(TokenDefinition definition, T? value, bool isNegative = false, string text = null) where T : struct, Enum;
        Token Create<T>(TokenDefinition definition, T value, bool isNegative = false, string text = null) where T : struct, Enum;
        Token Create(TokenDefinition definition, string value, bool isNegative = false, string text = null);
        Token Create(TokenDefinition definition, Guid? value, bool isNegative = false, string text = null);
        /// <summary>
        /// Unlike IOrgTokenFactory, this date overload takes a non-nullable DateTime.
        /// </summary>
        Token Create(TokenDefinition definition, DateTime value, bool isNegative = false, string text = null);
        /// <summary>
        /// Splits a free-text term into text tokens for search.
        /// </summary>
        List<Token> CreateTextTokens(string term);
    }
}
