using System;
using System.Collections.Generic;
using Demands.Core.Model.Documents;
using Demands.Request;

namespace Demands.Application.Requests
{
    /// <summary>
    /// Интерфейс резолвера для документных запросов
    /// </summary>
    public interface IDocumentRequestResolver
    {
        /// <summary>
        /// Возвращает тип обработчика запроса
        /// </summary>
        /// <param name="request">Проверяемый запрос</param>
        Type GetHandlerType(IDocumentRequestDTO request);

        /// <summary>
        /// Возвращает типы обработчиков запроса для документа
        /// </summary>
        /// <param name="document">Проверяемый документ</param>
        IEnumerable<Type> GetHandlerTypes(Document document);
    }
}
