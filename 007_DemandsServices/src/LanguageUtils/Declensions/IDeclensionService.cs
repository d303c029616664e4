using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Services.LanguageUtils.Declensions;

/// <summary>
/// Cклонение существительных в русском языке (по падежам)
/// </summary>
public interface IDeclensionService
{
    /// <summary>
    /// Склоняет имя по <param name="declensionCase">падежам</param>
    /// </summary>
    /// <returns>Склонение первого слова в нижнем регистре вместе с оставшимся текстом с оригинальным регистром</returns>
    string FirstName(string firstName, DeclensionCase declensionCase, Gender? gender = null);

    /// <summary>
    /// Склоняет отчество по <param name="declensionCase">падежам</param>
    /// </summary>
    /// <returns>Склонение первого слова в нижнем регистре вместе с оставшимся текстом с оригинальным регистром</returns>
    string MiddleName(string middleName, DeclensionCase declensionCase, Gender? gender = null);

    /// <summary>
    /// Склоняет фамилию по <param name="declensionCase">падежам</param>
    /// </summary>
    /// <returns>Склонение первого слова в нижнем регистре вместе с оставшимся текстом с оригинальным регистром</returns>
    string LastName(string lastName, DeclensionCase declensionCase, Gender? gender = null);

    /// <summary>
    /// Склоняет полное имя (фамилия, имя, отчество) по <param name="declensionCase">падежам</param>
    /// </summary>
    /// <returns>Как <c>GetFullName</c>: "Фамилия Имя Отчество", каждая часть в указанном падеже</returns>
    string FullName(IPerson person, DeclensionCase declensionCase);

    /// <summary>
    /// Склоняет фамилию с инициалами по <param name="declensionCase">падежам</param>
    /// </summary>
    /// <returns>Как <c>GetLastNameWithInitials</c>: "Фамилия И.О.", фамилия в указанном падеже</returns>
    string LastNameWithInitials(IPerson person, DeclensionCase declensionCase);

    /// <summary>
    /// Склоняет инициалы с фамилией по <param name="declensionCase">падежам</param>
    /// </summary>
    /// <returns>Как <c>GetInitialsWithLastName</c>: "И.О. Фамилия", фамилия в указанном падеже</returns>
    string InitialsWithLastName(IPerson person, DeclensionCase declensionCase);

    /// <summary>
    /// Склоняет фразу по <param name="declensionCase">падежам</param>.
    ///
    /// Для каждого слова каждой группы слов (через пробел), отделённых друг от друга дефисом (-), выбирается наиболее подходящее склонение или собственное правило склонения.
    /// Далее венутрии каждой группы формируется готовая фраза, где таже каждая группа отделяется дефисом (-).
    ///
    /// Например:
    /// В "Справке по всем правилам Добрынинской их размножитильного агенства" склонятся будут только слова:
    /// "Добрынинской": Добрынинская+ая
    /// "их"
    /// "размножительного"
    /// "агенства"
    /// 
    /// Так как у них сработает автомат склонения. Остальные слова оставят без изменения: "Справка", "по", "всем", "правилам"
    /// </summary>
    /// <returns>Склонение каждого слова в нижнем регистре вместе с остальным текстом с оригинальным регистром</returns>
    string Phrase(string phrase, DeclensionCase declensionCase, bool forceCaseRestore = false);
    /// <summary>
    /// Declines the text using rules for the given text type.
    /// </summary>
    string Text(TextType textType, string text, DeclensionCase declensionCase);
    /// <summary>
    /// Returns every case form of the text for the given text type.
    /// </summary>
    List<string> GetAllDeclensions(TextType textType, string text);
    /// <summary>
    /// Returns the stored corrections for one text type.
    /// </summary>
    List<DeclensionCorrection> GetAllCacheRecords(TextType textType);
}
