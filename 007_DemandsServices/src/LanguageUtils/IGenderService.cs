using Demands.Core.Model.Organization;

namespace Demands.Services.LanguageUtils;

/// <summary>
/// Назначение окончания для слов сгласно правилам русского языка
/// </summary>
public interface IGenderService
{
    /// <summary>
    /// Назначает окончание для слова согласно правилам русского языка
    /// </summary>
    /// <param name="word">Слово</param>
    /// <param name="gender">Пол/Особая замена</param>
    /// <remarks>
    /// Примеры окончаний для gender:
    /// [ая/ый] - вернет "ая" для женского, "ый" - для мужского и среднего
    /// [((а))яя] - вернет "а" и "я" для женского, "яя" - для мужского и среднего
    /// [кого/чего/кому/чему, некого/нечего] - вернет для:
    /// женского "кого", "чего", "кому", "чему"
    /// мужского "кого", "чего", "кому", "чему"
    /// среднего: "кого", "чего", "кому", "чему"
    /// </remarks>
    /// <returns>Слово с нужным окончанием</returns>
    /// <exception cref="ArgumentNullException">Не заданы параметры метода</exception>
    /// <exception cref="ArgumentException">Ошибка в шаблоне</exception>
    string Change(string word, Gender gender);

    /// <summary>
    /// Обнаруживает пол если возможно.
    /// </summary>
    /// <remarks>
    /// Ориетируется на:
    /// 1. Формат имени
    /// 2. Имя в БД
    /// 3. Отчество в БД
    /// 4. Фамилия в БД
    /// </remarks>
    /// <returns>null - если пол обнаружить не удалось</returns>
    Gender? DetectIfPossible(IPerson person);
}
