/*
 * Fills gender-dependent markers in template text and guesses a person's gender from their names.
 * Change swaps each bracketed marker for its male or female variant and rejects text that still
 * has an unclosed bracket afterwards. DetectIfPossible checks the patronymic, then the surname,
 * then the first name, and returns null when none of them decides.
 */
using System.Text.RegularExpressions;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.LanguageUtils;

/// <summary>
/// Окончания по полу в шаблонах и определение пола по окончаниям имени, отчества и фамилии.
/// </summary>
public class GenderService : IGenderService
{
    /// <summary>
    /// [ending] — "а" для женского; [ending2] — "ась"/"ся"; [женское/мужское]; [((женское))мужское].
    /// </summary>
    private static readonly Regex Endings = new(
        @"\[(?:(?<ending>ending2?)|\(\((?<female>[^\]\)]*)\)\)(?<male>[^\[\]/]*)|(?<female>[^\[\]/]*)/(?<male>[^\[\]]*))\]",
        RegexOptions.Compiled);

    public string Change(string word, Gender gender)
    {
        ArgumentNullException.ThrowIfNull(word);
        // For example, 'Принял[ending] [((она))он]' gives 'Приняла она' for Female and 'Принял он'
        // for any other gender.
        var result = Endings.Replace(word, x => x.Groups["ending"].Success
            ? Ending(x.Groups["ending"].Value, gender)
            : gender == Gender.Female ? x.Groups["female"].Value : x.Groups["male"].Value);

        // Незакрытая скобка после подстановки — ошибка в шаблоне.
        if (Regex.IsMatch(result, @"\[[^\]]*$"))
        {
            throw new ArgumentException($"Ошибка в шаблоне окончаний: {word}", nameof(word));
        }

        return result;
    }

    public Gender? DetectIfPossible(IPerson person)
    {
        if (person == null)
        {
            return null;
        }

        // A missing name counts as empty and matches no ending.
        var middleName = person.MiddleName?.Trim().ToLowerInvariant() ?? "";
        // The patronymic is checked first, before the surname and the first name.
        if (middleName.EndsWith("ич") || middleName.EndsWith("оглы") || middleName.EndsWith("улы"))
        {
            return Gender.Male;
        }

        if (middleName.EndsWith("на") || middleName.EndsWith("кызы") || middleName.EndsWith("гызы"))
        {
            return Gender.Female;
        }

        var lastName = person.LastName?.Trim().ToLowerInvariant() ?? "";
        // Петрова or Толстая → female; Петров or Толстой → male.
        if (new[] { "ова", "ева", "ёва", "ина", "ына", "ая" }.Any(lastName.EndsWith))
        {
            return Gender.Female;
        }

        if (new[] { "ов", "ев", "ёв", "ин", "ын", "ий", "ый", "ой" }.Any(lastName.EndsWith))
        {
            return Gender.Male;
        }

        var firstName = person.FirstName?.Trim().ToLowerInvariant() ?? "";
        // A one-letter first name, such as an initial, is not used.
        if (firstName.Length > 1)
        {
            if (firstName.EndsWith('а') || firstName.EndsWith('я'))
            {
                // Names such as Никита end in -а but are male.
                return RussianDeclension.MaleNamesInA.Contains(firstName) ? Gender.Male : Gender.Female;
            }

            // A consonant ending means male; other vowels and ь leave the gender open, so the
            // result is null.
            if (!"аеёиоуыэюяь".Contains(firstName[^1]))
            {
                return Gender.Male;
            }
        }

        return null;
    }

    /// <summary>
    /// Окончание глагола прошедшего времени: [ending] — "принял"/"приняла", [ending2] — "вернулся"/"вернулась".
    /// </summary>
    private static string Ending(string name, Gender gender) => (name, gender) switch
    {
        ("ending2", Gender.Female) => "ась",
        ("ending2", _) => "ся",
        (_, Gender.Female) => "а",
        _ => ""
    };
}
