/*
 * Declines Russian personal names and short job or department phrases from the nominative into the
 * other five cases. Each entry point picks a rule that yields a Forms value: the number of letters
 * to cut from the nominative and six endings. Apply then cuts those letters and appends the ending
 * for the requested case, and Restore copies the original capitalisation back. Names go through
 * ByParts, so each hyphenated part is declined separately. Phrase declines leading adjectives and
 * the first noun in place, and a word that matches no rule gets null forms and stays unchanged.
 */
using Demands.Core;
using Demands.Core.Model.Organization;

namespace Demands.Services.LanguageUtils.Declensions;

/// <summary>
/// Склонение отдельных слов по правилам русского языка: фамилии, имена, отчества, существительные и
/// прилагательные. Слова приходят в именительном падеже; окончания подбираются по роду и по концу
/// слова, несклоняемые слова возвращаются как есть. Регистр исходного слова сохраняется.
/// </summary>
internal static class RussianDeclension
{
    /// <summary>
    /// Used to test the letter before an ending; for example, an -а after a vowel is not treated as
    /// a declinable feminine ending.
    /// </summary>
    private const string Vowels = "аеёиоуыэюя";

    /// <summary>
    /// Includes ц as well as the hushing letters: after any of them the instrumental takes -ей/-ем
    /// rather than -ой/-ом (улица → улицей).
    /// </summary>
    private const string Hushing = "жшчщц";

    /// <summary>
    /// After г, к and х an -а noun takes -и in the genitive (Ольга → Ольги), and an adjective takes
    /// -им in the instrumental (русский → русским).
    /// </summary>
    private const string Velar = "гкх";

    /// <summary>
    /// Имена с беглой гласной: основа косвенных падежей.
    /// </summary>
    private static readonly Dictionary<string, string> FleetingStems = new()
    {
        ["павел"] = "павл", ["лев"] = "льв", ["пётр"] = "петр", ["петр"] = "петр"
    };

    /// <summary>
    /// Мужские имена на -а/-я: склоняются как женские, но принадлежат мужчинам.
    /// </summary>
    internal static readonly HashSet<string> MaleNamesInA =
        ["никита", "илья", "фома", "кузьма", "лука", "савва", "данила", "гаврила", "добрыня", "иона", "фока"];

    /// <summary>
    /// Неодушевлённые существительные мужского рода, встречающиеся в названиях подразделений:
    /// у них винительный падеж совпадает с именительным.
    /// </summary>
    private static readonly HashSet<string> Inanimate =
    [
        "отдел", "цех", "сектор", "департамент", "центр", "филиал", "комитет", "участок", "институт", "штаб",
        "аппарат", "секретариат", "профком", "округ", "пункт", "склад", "совет", "завод", "комбинат", "трест",
        "отряд", "офис", "банк", "фонд", "орган", "архив", "блок", "холдинг", "кабинет", "узел"
    ];

    /// <summary>
    /// Phrase stops at any of these words and leaves it and everything after it undeclined;
    /// two-letter prepositions are already stopped by Phrase's length check.
    /// </summary>
    private static readonly HashSet<string> Prepositions = ["для", "при", "под", "над", "без", "или", "про", "через", "между"];

    /// <summary>
    /// Noun returns null for these, so in Phrase such a head noun ends the scan without being
    /// declined.
    /// </summary>
    private static readonly HashSet<string> IndeclinableNouns = ["бюро", "депо", "кафе", "ателье", "метро", "радио", "кино", "жюри"];

    /// <summary>
    /// Male surnames ending in -их/-ых, or in a vowel other than а/я, come back unchanged, and so
    /// do female surnames ending in a consonant.
    /// </summary>
    public static string LastName(string word, DeclensionCase declensionCase, Gender gender) =>
        ByParts(word, declensionCase, part => gender == Gender.Female ? FemaleLastName(part) : MaleLastName(part));

    /// <summary>
    /// Female names decline only when they end in а, я or ь; male names first check the
    /// fleeting-vowel table for Павел, Лев and Пётр.
    /// </summary>
    public static string FirstName(string word, DeclensionCase declensionCase, Gender gender) =>
        ByParts(word, declensionCase, part => gender == Gender.Female ? FemaleFirstName(part) : MaleFirstName(part));

    /// <summary>
    /// Only patronymics ending in -ич or -на are declined, as animate nouns: Иванович → Ивановича,
    /// Ивановичем; Ивановна → Ивановны, Ивановной. Any other ending, such as -оглы, is left as
    /// written.
    /// </summary>
    public static string MiddleName(string word, DeclensionCase declensionCase) =>
        ByParts(word, declensionCase, part => part.EndsWith("ич") || part.EndsWith("на") ? Noun(part, animate: true, out _) : null);

    /// <summary>
    /// Склоняет часть фразы: прилагательные перед первым существительным согласуются с ним, само
    /// существительное склоняется, остальное остаётся как есть. Возвращает число просклонённых
    /// слов (0, если склонять нечего).
    /// </summary>
    public static int Phrase(string[] words, DeclensionCase declensionCase)
    {
        // Positions of the adjectives seen before the noun; they are declined only after the loop,
        // once the noun's gender and animacy are known.
        var adjectives = new List<int>();
        // Defaults to masculine animate, so adjectives with no noun still have a gender; each
        // adjective overwrites the gender from its own ending, and a declined noun overwrites it
        // last.
        var gender = NounGender.Masculine;
        var animate = true;
        var declined = false;
        // The loop ends after the first declined noun, so in 'начальник отдела кадров' only
        // начальник changes, and the words after it keep their form.
        for (var i = 0; i < words.Length && !declined; i++)
        {
            var word = words[i].ToLowerInvariant();
            // Non-Cyrillic words, all-caps abbreviations, words shorter than three letters and
            // prepositions end the scan, but the adjectives collected so far are still declined
            // below.
            if (!IsRussianWord(words[i]) || word.Length < 3 || Prepositions.Contains(word))
            {
                break;
            }

            if (IsAdjective(word))
            {
                adjectives.Add(i);
                // Taking the gender from the last adjective lets a phrase made only of adjectives
                // agree with itself, so дежурная stays feminine.
                gender = word.EndsWith("ая") || word.EndsWith("яя") ? NounGender.Feminine
                    : word.EndsWith("ое") || word.EndsWith("ее") ? NounGender.Neuter : NounGender.Masculine;
                continue;
            }

            // Наречие перед прилагательным ("временно исполняющий") не склоняется.
            if (word.EndsWith('о') && i < words.Length - 1 && IsAdjective(words[i + 1].ToLowerInvariant()))
            {
                continue;
            }

            // Причастие управляет творительным падежом ("заведующий складом"): склоняется только оно.
            if (adjectives.Count > 0 && words[adjectives[^1]].EndsWith("щ" + words[adjectives[^1]][^2..], StringComparison.OrdinalIgnoreCase)
                && EndsWithAny(word, "ом", "ем", "ой", "ей", "ами", "ями", "ью"))
            {
                // The participle test: the last adjective ends in щ followed by its own final two
                // letters (-щий, -щая, -щее). A following word with an instrumental ending is its
                // object, so 'заведующий складом' becomes 'заведующего складом'.
                break;
            }

            // Составное существительное склоняется по частям: инженер-конструктор.
            var parts = words[i].Split('-');
            var head = parts[0].ToLowerInvariant();
            // The head part decides whether the word is a noun at all, and it also sets the gender
            // and animacy; if the head has no forms, the scan stops and the word stays as written.
            if (Noun(head, !Inanimate.Contains(head), out var nounGender) == null)
            {
                break;
            }

            for (var p = 0; p < parts.Length; p++)
            {
                var part = parts[p].ToLowerInvariant();
                // Each part is declined on its own and parts without forms are kept:
                // инженер-конструктор → инженера-конструктора.
                if (Noun(part, !Inanimate.Contains(part), out _) is { } forms)
                {
                    // Restore runs per part, so each part keeps its own capital letter.
                    parts[p] = Restore(parts[p], Apply(part, forms, declensionCase));
                }
            }

            words[i] = string.Join("-", parts);
            gender = nounGender;
            // An inanimate head takes the nominative in the accusative, and so do its masculine
            // adjectives: главный отдел stays главный отдел, while старший инженер becomes
            // старшего инженера.
            animate = !Inanimate.Contains(head);
            declined = true;
        }

        // Прилагательные без существительного ("дежурный", "исполняющий обязанности")
        // склоняются как существительные по последнему из них.
        foreach (var index in adjectives)
        {
            // Each adjective agrees with the noun's gender: старший before инженер in the genitive
            // gives старшего, because ш makes the stem mixed.
            words[index] = Restore(words[index], Adjective(words[index].ToLowerInvariant(), gender, declensionCase, animate));
        }

        // For example, 'старший инженер' gives 2, and a phrase that starts with a preposition
        // gives 0 and is left untouched.
        return adjectives.Count + (declined ? 1 : 0);
    }

    /// <summary>
    /// Applies one rule to every hyphen-separated part; formsOf returns null for a part that must
    /// stay as written.
    /// </summary>
    private static string ByParts(string word, DeclensionCase declensionCase, Func<string, Forms?> formsOf)
    {
        // The input is already nominative, so that case needs no work.
        if (string.IsNullOrWhiteSpace(word) || declensionCase == DeclensionCase.Nominative)
        {
            return word;
        }

        // Двойные фамилии и имена склоняются по частям: "Римский-Корсаков".
        var parts = word.Split('-');
        for (var i = 0; i < parts.Length; i++)
        {
            var lower = parts[i].Trim().ToLowerInvariant();
            // Single letters, such as an initial, and non-Cyrillic parts are skipped.
            if (lower.Length > 1 && IsRussianWord(lower) && formsOf(lower) is { } forms)
            {
                // The trimmed text is replaced inside the untrimmed part, so spaces around the
                // hyphen survive.
                parts[i] = parts[i].Replace(parts[i].Trim(), Restore(parts[i].Trim(), Apply(lower, forms, declensionCase)));
            }
        }

        return string.Join("-", parts);
    }

    private static Forms? MaleLastName(string word)
    {
        if (EndsWithAny(word, "ов", "ев", "ёв", "ин", "ын"))
        {
            // Possessive surnames keep the whole word and only append: Иванов → Иванова, Иванову,
            // Ивановым, Иванове.
            return new Forms(0, "", "а", "у", "а", "ым", "е");
        }

        // Surnames longer than four letters decline as animate masculine adjectives (Толстой →
        // Толстого, Толстым). Shorter ones, such as Цой, fall through to the noun rules and become
        // Цоя.
        if (word.Length > 4 && EndsWithAny(word, "ый", "ий", "ой"))
        {
            return new Forms(2, AdjectiveEndings(word, NounGender.Masculine, animate: true));
        }

        // Фамилии на -их/-ых и на гласные, кроме -а/-я, не склоняются: Черных, Шевченко.
        if (EndsWithAny(word, "их", "ых") || "оеиуыэюё".Contains(word[^1]))
        {
            return null;
        }

        // fleeting: false keeps the stem whole, so Кузнец → Кузнеца, where the noun rule would
        // drop the е.
        return word.EndsWith('ь') ? new Forms(1, "ь", "я", "ю", "я", "ем", "е") : Noun(word, animate: true, out _, fleeting: false);
    }

    private static Forms? FemaleLastName(string word)
    {
        if (EndsWithAny(word, "ова", "ева", "ёва", "ина", "ына"))
        {
            // Иванова → Ивановой in every oblique case except the accusative, Иванову.
            return new Forms(1, "а", "ой", "ой", "у", "ой", "ой");
        }

        if (EndsWithAny(word, "ая", "яя"))
        {
            // Толстая → Толстой, and Толстую in the accusative.
            return new Forms(2, AdjectiveEndings(word, NounGender.Feminine, animate: true));
        }

        // Женские фамилии на согласный не склоняются.
        return word.EndsWith('а') || word.EndsWith('я') ? Noun(word, animate: true, out _) : null;
    }

    private static Forms? MaleFirstName(string word)
    {
        if (FleetingStems.TryGetValue(word, out var stem))
        {
            // Cuts the whole word and writes the stored stem plus the ending: Павел → Павла,
            // Павлом; the nominative entry is the word itself.
            return new Forms(word.Length, word, stem + "а", stem + "у", stem + "а", stem + "ом", stem + "е");
        }

        // Игорь → Игоря, Игорем. Other names go to the noun rules without a fleeting vowel, so
        // Никита declines like a feminine noun (Никиты) and Марк → Марка.
        return word.EndsWith('ь') ? new Forms(1, "ь", "я", "ю", "я", "ем", "е") : Noun(word, animate: true, out _, fleeting: false);
    }

    /// <summary>
    /// Любовь → Любови, Любовью; names ending in any other letter are not declined.
    /// </summary>
    private static Forms? FemaleFirstName(string word) =>
        word.EndsWith('а') || word.EndsWith('я') ? Noun(word, animate: true, out _)
        : word.EndsWith('ь') ? new Forms(1, "ь", "и", "и", "ь", "ью", "и")
        : null;

    /// <summary>
    /// Окончания существительного по его концу; null для несклоняемых.
    /// </summary>
    private static Forms? Noun(string word, bool animate, out NounGender gender, bool fleeting = true)
    {
        // Stays masculine unless a branch below sets another gender; this covers -й nouns,
        // -тель/-арь nouns and consonant stems.
        gender = NounGender.Masculine;
        if (word.Length < 2 || IndeclinableNouns.Contains(word))
        {
            return null;
        }

        var last = word[^1];
        var before = word[^2];
        switch (last)
        {
            // Ольга → Ольги, Ольге, Ольгу, Ольгой, Ольге; улица → улицы, улицей. An -а after a
            // vowel falls to the default branch and is not declined.
            case 'а' when !Vowels.Contains(before):
                gender = NounGender.Feminine;
                return new Forms(1, "а", Velar.Contains(before) || "жшчщ".Contains(before) ? "и" : "ы", "е", "у",
                    Hushing.Contains(before) ? "ей" : "ой", "е");
            case 'я':
                gender = NounGender.Feminine;
                // -ия nouns keep и in the dative and prepositional (Мария → Марии), while other -я
                // nouns take е (Таня → Тане).
                return before == 'и'
                    ? new Forms(1, "я", "и", "и", "ю", "ей", "и")
                    : new Forms(1, "я", "и", "е", "ю", "ей", "е");
            case 'о' when !Vowels.Contains(before):
                gender = NounGender.Neuter;
                return new Forms(1, "о", "а", "у", "о", "ом", "е");
            // управление → управления, управлению, управлением, управлении.
            case 'е' when before == 'и':
                gender = NounGender.Neuter;
                return new Forms(1, "е", "я", "ю", "е", "ем", "и");
            case 'е' when !Vowels.Contains(before):
                gender = NounGender.Neuter;
                return new Forms(1, "е", Hushing.Contains(before) ? "а" : "я", Hushing.Contains(before) ? "у" : "ю", "е", "ем", "е");
            // Animacy changes only the accusative: Василий → Василия, but an inanimate -ий noun
            // keeps -ий.
            case 'й' when before == 'и':
                return new Forms(1, "й", "я", "ю", animate ? "я" : "й", "ем", "и");
            case 'й' when Vowels.Contains(before):
                return new Forms(1, "й", "я", "ю", animate ? "я" : "й", "ем", "е");
            case 'ь':
                // Существительные на -ь мужского рода: руководитель, секретарь; прочие — женского.
                if (word.EndsWith("тель") || word.EndsWith("арь"))
                {
                    // руководитель → руководителя, руководителем; an inanimate one keeps -ь in the
                    // accusative.
                    return new Forms(1, "ь", "я", "ю", animate ? "я" : "ь", "ем", "е");
                }

                gender = NounGender.Feminine;
                // должность → должности, должностью.
                return new Forms(1, "ь", "и", "и", "ь", "ью", "и");
            default:
                // A final vowel not handled above, a non-letter or ъ means the word is not
                // declined.
                if (Vowels.Contains(last) || !char.IsLetter(last) || last == 'ъ')
                {
                    return null;
                }

                // Беглая гласная: участок — участка, образец — образца.
                var cut = fleeting && word.Length > 4 && (word.EndsWith("ок") || word.EndsWith("ец")) ? 2 : 0;
                // With a fleeting vowel the cut is 2, and the kept stem is only the last
                // consonant: участок loses 'ок' and gets 'к' plus the ending, giving участка and
                // участком.
                var stem = cut == 2 ? word[^1].ToString() : "";
                var instrumental = Hushing.Contains(last) ? "ем" : "ом";
                // The inanimate accusative writes back what was cut. With a cut of 0 it appends
                // nothing, so склад stays склад, while the animate инженер becomes инженера.
                return new Forms(cut, cut == 2 ? word[^2..] : "", stem + "а", stem + "у", animate ? stem + "а" : word[^cut..], stem + instrumental, stem + "е");
        }
    }

    /// <summary>
    /// A word that does not look like an adjective comes back unchanged.
    /// </summary>
    private static string Adjective(string word, NounGender gender, DeclensionCase declensionCase, bool animate) =>
        word.Length > 2 && IsAdjective(word) ? Apply(word, new Forms(2, AdjectiveEndings(word, gender, animate)), declensionCase) : word;

    /// <summary>
    /// Окончания прилагательного: твёрдые (-ый), после г/к/х, после шипящих и мягкие (-ний).
    /// </summary>
    private static string[] AdjectiveEndings(string word, NounGender gender, bool animate)
    {
        // Reads the two-letter ending and the letter before it, so the word needs at least three
        // letters.
        var nominative = word[^2..];
        var before = word[^3];
        // A stressed -ой keeps -ого/-ом, but takes -им after a hushing letter: большой → большим.
        var stressed = nominative == "ой";
        // Soft stems: синий → синего, синим, синем; синяя → синей, синюю.
        var soft = nominative is "яя" or "ее" || (nominative == "ий" && before == 'н');
        // The mixed type covers soft stems and hushing letters before an unstressed ending:
        // хороший → хорошего, хорошим.
        var mixed = !stressed && (soft || "жшчщ".Contains(before));
        // Marks the -им instrumental, which is also used after г, к and х: русский → русского,
        // русским.
        var i = mixed || Velar.Contains(before) || (stressed && "жшчщ".Contains(before));
        var genitive = mixed ? "его" : "ого";
        var dative = mixed ? "ему" : "ому";
        var instrumental = i ? "им" : "ым";
        var prepositional = mixed ? "ем" : "ом";
        // The neuter nominative is rebuilt from the stem type rather than copied from the word. A
        // masculine adjective takes the genitive as its accusative when animate, and the
        // nominative otherwise.
        return gender switch
        {
            NounGender.Feminine => soft || mixed
                ? [nominative, "ей", "ей", soft ? "юю" : "ую", "ей", "ей"]
                : [nominative, "ой", "ой", "ую", "ой", "ой"],
            NounGender.Neuter => [soft || mixed ? "ее" : "ое", genitive, dative, soft || mixed ? "ее" : "ое", instrumental, prepositional],
            _ => [nominative, genitive, dative, animate ? genitive : nominative, instrumental, prepositional]
        };
    }

    /// <summary>
    /// Needs more than three letters, so a three-letter word such as мой is not taken for an
    /// adjective.
    /// </summary>
    private static bool IsAdjective(string word) =>
        word.Length > 3 && EndsWithAny(word, "ый", "ий", "ой", "ая", "яя", "ое", "ее");

    /// <summary>
    /// Accepts only Cyrillic letters and hyphens, with ё listed apart because it lies outside а–я.
    /// A word written entirely in capitals, such as ОАО, is treated as an abbreviation and
    /// rejected.
    /// </summary>
    private static bool IsRussianWord(string word) =>
        word.Length > 0 && word.All(x => x is >= 'а' and <= 'я' or >= 'А' and <= 'Я' or 'ё' or 'Ё' or '-')
        && !(word.Length > 1 && word.All(x => !char.IsLetter(x) || char.IsUpper(x)));

    private static bool EndsWithAny(string word, params string[] endings) => endings.Any(word.EndsWith);

    private static string Apply(string word, Forms forms, DeclensionCase declensionCase)
    {
        // The case's numeric value indexes Endings, which run nominative, genitive, dative,
        // accusative, instrumental, prepositional. For example, Иванов with Cut 0 and index 4
        // gives Ивановым.
        var index = (int)declensionCase;
        // Values outside the six cases are rejected instead of reading past the array.
        if (index is < 0 or > 5)
        {
            throw new ArgumentOutOfRangeException(nameof(declensionCase), declensionCase, null);
        }

        return word[..^forms.Cut] + forms.Endings[index];
    }

    /// <summary>
    /// Переносит регистр исходного слова на просклонённое: заглавную первую букву или все
    /// заглавные.
    /// </summary>
    private static string Restore(string original, string declined)
    {
        // All-caps input longer than one letter gives all-caps output: ИВАНОВ → ИВАНОВА.
        if (original.Length > 1 && original.All(x => !char.IsLetter(x) || char.IsUpper(x)))
        {
            return declined.ToUpperInvariant();
        }

        var chars = declined.ToCharArray();
        // Otherwise capitals are copied by position, as far as both strings reach: Павел → павла →
        // Павла.
        for (var i = 0; i < Math.Min(original.Length, chars.Length); i++)
        {
            if (char.IsUpper(original[i]))
            {
                chars[i] = char.ToUpperInvariant(chars[i]);
            }
        }

        return new string(chars);
    }

    private enum NounGender
    {
        Masculine,
        Feminine,
        Neuter
    }

    /// <summary>
    /// Сколько букв отрезать от именительного падежа и что приписать в каждом падеже.
    /// </summary>
    private sealed record Forms(int Cut, params string[] Endings);
}
