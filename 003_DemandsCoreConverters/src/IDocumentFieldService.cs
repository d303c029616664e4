using System;
using System.Collections.Generic;

namespace Demands.Core.Converters
{
    /// <summary>
    /// Сервис маппинга полей документов
    /// </summary>
    public interface IDocumentFieldService
    {
        /// <summary>
        /// Преобразовать к формату передачи в БД
        /// </summary>
        /// <param name="documentTypeId">Тип документа</param>
        /// <param name="customFields">Список полей</param>
        Dictionary<string, string> ConvertToDataDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields);

        /// <summary>
        /// Преобразовать из формата передачи в БД
        /// </summary>
        /// <param name="documentTypeId">Тип документа</param>
        /// <param name="customFields">Список полей</param>
        Dictionary<string, object> ConvertFromDataDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, string>> customFields);

        /// <summary>
        /// Преобразовать к формату передачи в UI
        /// </summary>
        /// <param name="documentTypeId">Тип документа</param>
        /// <param name="customFields">Список полей</param>
        Dictionary<string, object> ConvertToViewDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields);

        /// <summary>
        /// Преобразовать из формата передачи в UI
        /// </summary>
        /// <param name="documentTypeId">Тип документа</param>
        /// <param name="customFields">Список полей</param>
        Dictionary<string, object> ConvertFromViewDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> customFields);

        /// <summary>
        /// Преобразовать к формату передачи в API
        /// </summary>
        /// <param name="documentTypeId">Тип документа</param>
        /// <param name="fields">Список полей</param>
        Dictionary<string, object> ConvertToApiDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> fields);

        /// <summary>
        /// Преобразовать из формата передачи в API
        /// </summary>
        /// <param name="documentTypeId">Тип документа</param>
        /// <param name="fieldsDTO">Список полей</param>
        Dictionary<string, object> ConvertFromApiDTO(Guid documentTypeId, IEnumerable<KeyValuePair<string, object>> fieldsDTO);

        /// <summary>
        /// Получить тип для преобразования из View DTO
        /// </summary>
        /// <param name="documentTypeId">Идентификатор типа документа</param>
        /// <param name="fieldName">Имя поля</param>
        /// <returns>Тип для View DTO</returns>
        Type GetViewDTOType(Guid documentTypeId, string fieldName);
    }
}
