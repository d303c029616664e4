using System.Text.RegularExpressions;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services.LanguageUtils.Declensions.DeclensionRules;

namespace Demands.Services.LanguageUtils.Declensions;

/// <summary>
/// Склоняет имена и фразы: сначала ищется правило склонения (<see cref="IDeclensionRule"/>), чья
/// область применения включает тип текста и которое применимо к нему, иначе текст склоняется по
/// окончаниям (<see cref="RussianDeclension"/>).
/// </summary>
public class DeclensionService(
    IEnumerable<IDeclensionRule> rules,
    IGenderService genderService,
    IDeclensionDataService declensionDataService) : IDeclensionService
{
    private static readonly DeclensionCase[] Cases =
    [
        DeclensionCase.Nominative, DeclensionCase.Genitive, DeclensionCase.Dative,
        DeclensionCase.Accusative, DeclensionCase.Instrumental, DeclensionCase.Prepositional
    ];

    /// <summary>
    /// Группы слов фразы, разделённые тире с пробелами, склоняются каждая отдельно.
    /// </summary>
    private static readonly Regex GroupSeparator = new(@"(\s+[-–—]\s+)", RegexOptions.Compiled);

    public string FirstName(string firstName, DeclensionCase declensionCase, Gender? gender = null)
    {
        var g = gender ?? Detect(new NameParts { FirstName = firstName });
        return Decline(g == Gender.Female ? TextType.FemaleFirstName : TextType.MaleFirstName, firstName, declensionCase, g,
            () => RussianDeclension.FirstName(firstName, declensionCase, g));
    }

    public string MiddleName(string middleName, DeclensionCase declensionCase, Gender? gender = null)
    {
        var g = gender ?? Detect(new NameParts { MiddleName = middleName });
        return Decline(g == Gender.Female ? TextType.FemaleMiddleName : TextType.MaleMiddleName, middleName, declensionCase, g,
            () => RussianDeclension.MiddleName(middleName, declensionCase));
    }

    public string LastName(string lastName, DeclensionCase declensionCase, Gender? gender = null)
    {
        var g = gender ?? Detect(new NameParts { LastName = lastName });
        return Decline(g == Gender.Female ? TextType.FemaleLastName : TextType.MaleLastName, lastName, declensionCase, g,
            () => RussianDeclension.LastName(lastName, declensionCase, g));
    }

    public string FullName(IPerson person, DeclensionCase declensionCase)
    {
        var gender = GenderOf(person);
        return $"{LastName(person.LastName, declensionCase, gender)} {FirstName(person.FirstName, declensionCase, gender)} {MiddleName(person.MiddleName, declensionCase, gender)}";
    }

    public string LastNameWithInitials(IPerson person, DeclensionCase declensionCase) =>
        !person.LastName.IsNullOrEmpty()
            ? $"{LastName(person.LastName, declensionCase, GenderOf(person))} {person.GetInitials()}"
            : person.GetInitials();

    public string InitialsWithLastName(IPerson person, DeclensionCase declensionCase) =>
        !person.LastName.IsNullOrEmpty()
            ? $"{person.GetInitials()} {LastName(person.LastName, declensionCase, GenderOf(person))}"
            : person.GetInitials();

    public string Phrase(string phrase, DeclensionCase declensionCase, bool forceCaseRestore = false) =>
        Decline(TextType.Phrase, phrase, declensionCase, null, () => string.Concat(GroupSeparator.Split(phrase.Trim())
            .Select((group, i) => i % 2 == 1 ? group : PhraseGroup(group, declensionCase, forceCaseRestore || i > 0))));

    public string Text(TextType textType, string text, DeclensionCase declensionCase) => textType switch
    {
        TextType.Phrase => Phrase(text, declensionCase),
        TextType.FemaleLastName => LastName(text, declensionCase, Gender.Female),
        TextType.FemaleFirstName => FirstName(text, declensionCase, Gender.Female),
        TextType.FemaleMiddleName => MiddleName(text, declensionCase, Gender.Female),
        TextType.MaleLastName => LastName(text, declensionCase, Gender.Male),
        TextType.MaleFirstName => FirstName(text, declensionCase, Gender.Male),
        TextType.MaleMiddleName => MiddleName(text, declensionCase, Gender.Male),
        _ => throw new ArgumentOutOfRangeException(nameof(textType), textType, null)
    };

    public List<string> GetAllDeclensions(TextType textType, string text) =>
        Cases.Select(x => Text(textType, text, x)).ToList();

    public List<DeclensionCorrection> GetAllCacheRecords(TextType textType) =>
        declensionDataService.GetAllCorrections().GetAwaiter().GetResult()
            .Where(x => x.TextType == textType)
            .Select(ToModel)
            .ToList();

    /// <summary>
    /// Первое правило, применимое к тексту этого типа, иначе склонение по окончаниям. Пустой текст
    /// возвращается как есть.
    /// </summary>
    private string Decline(TextType textType, string text, DeclensionCase declensionCase, Gender? gender, Func<string> byEndings)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return text;
        }

        var parameters = new DeclensionRuleParameters
        {
            Text = text,
            TextType = textType,
            DeclensionCase = declensionCase,
            Gender = gender
        };
        var rule = rules.FirstOrDefault(x => x.ApplyScope.Contains(textType) && x.CanApply(parameters));
        return rule != null ? rule.Apply(parameters) : byEndings();
    }

    /// <summary>
    /// Первое просклонённое слово группы пишется со строчной буквы, если регистр не требуется
    /// сохранить; аббревиатуры не меняются.
    /// </summary>
    private static string PhraseGroup(string group, DeclensionCase declensionCase, bool keepCase)
    {
        if (declensionCase == DeclensionCase.Nominative)
        {
            return group;
        }

        var words = group.Split(' ');
        if (RussianDeclension.Phrase(words, declensionCase) > 0 && !keepCase && words[0].Length > 1 && !words[0].All(char.IsUpper))
        {
            words[0] = char.ToLowerInvariant(words[0][0]) + words[0][1..];
        }

        return string.Join(" ", words);
    }

    private Gender GenderOf(IPerson person) =>
        person is IEmployee employee ? employee.Gender : Detect(person);

    private Gender Detect(IPerson person) => genderService.DetectIfPossible(person) ?? Gender.Male;

    private static DeclensionCorrection ToModel(DeclensionCorrectionDataDTO dto) => new()
    {
        Id = dto.Id,
        TextType = dto.TextType,
        Nominative = dto.Nominative,
        Genitive = dto.Genitive,
        Dative = dto.Dative,
        Accusative = dto.Accusative,
        Instrumental = dto.Instrumental,
        Prepositional = dto.Prepositional
    };

    /// <summary>
    /// Одна часть имени, по которой определяется пол, когда он не задан.
    /// </summary>
    private sealed class NameParts : IPerson
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }
    }
}
