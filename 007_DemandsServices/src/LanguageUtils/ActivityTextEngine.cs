using System.Text.RegularExpressions;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.LanguageUtils;

/// <summary>
/// Заполняет шаблоны текстов истории и печати. В шаблоне:
/// [N] — участник N (фамилия с инициалами, читающий — "вы"), [N:g|d|a|i|p] — он же в падеже,
/// [N-:d] — участники с N-го через запятую, [eN] — окончание глагола по полу участника N
/// ("", "а", для читающего "и"), [eN:2] — возвратное ("ся", "ась", "ись"); [author], [ending] и
/// [ending2] — то же для автора (участник 0).
/// </summary>
public class ActivityTextEngine(IDeclensionService declension, IGenderService genderService) : IActivityTextEngine
{
    private static readonly Regex Placeholder = new(@"\[(?<ending>e)?(?<index>\d+)(?<rest>-)?(?::(?<form>\w+))?\]", RegexOptions.Compiled);

    private static readonly Dictionary<DeclensionCase, string> YouByCase = new()
    {
        [DeclensionCase.Nominative] = "вы",
        [DeclensionCase.Genitive] = "вас",
        [DeclensionCase.Dative] = "вам",
        [DeclensionCase.Accusative] = "вас",
        [DeclensionCase.Instrumental] = "вами",
        [DeclensionCase.Prepositional] = "вас"
    };

    public string ProcessHistoryTemplate(string template, Profile authorProfile, Employee receiver) =>
        ProcessHistoryTemplate(template, authorProfile.RealEmployee, authorProfile.Employee, receiver);

    /// <summary>
    /// Когда действовали за другого, автор пишется как "Петров П.П. за Иванова И.И.", а глагол
    /// согласуется с тем, кто действовал.
    /// </summary>
    public string ProcessHistoryTemplate(string template, Employee realAuthor, Employee author, Employee receiver)
    {
        var actingForAnother = realAuthor != null && author != null && realAuthor.Id != author.Id;
        return Format(Aliases(template, actingForAnother ? "[0] за [1:a]" : "[0]"), receiver, realAuthor ?? author, author);
    }

    public string ProcessPrintTemplate(string template, Employee employee) =>
        genderService.Change(Format(template, null, employee), employee.Gender);

    public string ReplaceEndings(string source, Gender gender) => genderService.Change(source, gender);

    public string Format(string template, Employee? viewer, params object[] actors)
    {
        var result = Placeholder.Replace(Aliases(template, "[0]"), x =>
        {
            var index = int.Parse(x.Groups["index"].Value);
            if (index >= actors.Length)
            {
                return x.Value;
            }

            var form = x.Groups["form"].Value;
            if (x.Groups["ending"].Success)
            {
                return IsViewer(actors[index], viewer)
                    ? form == "2" ? "ись" : "и"
                    : genderService.Change(form == "2" ? "[ending2]" : "[ending]", GenderOf(actors[index]));
            }

            IEnumerable<object> named = x.Groups["rest"].Success ? actors.Skip(index) : [actors[index]];
            return string.Join(", ", named.Select(actor => NameOf(actor, viewer, CaseOf(form))));
        });

        // Шаблон, начинающийся с участника, начинает предложение: "Вы приняли документ".
        return template.StartsWith('[') && result.Length > 0 ? char.ToUpper(result[0]) + result[1..] : result;
    }

    public string Format(string template, params object[] actors) => Format(template, null, actors);

    private static string Aliases(string template, string author) =>
        template.Replace("[author]", author).Replace("[ending2]", "[e0:2]").Replace("[ending]", "[e0]");

    private string NameOf(object actor, Employee? viewer, DeclensionCase declensionCase)
    {
        if (IsViewer(actor, viewer))
        {
            return YouByCase[declensionCase];
        }

        return actor switch
        {
            _ when EmployeeOf(actor) is { } employee => declensionCase == DeclensionCase.Nominative
                ? employee.GetLastNameWithInitials()
                : declension.LastNameWithInitials(employee, declensionCase),
            OrgUnit orgUnit => declension.Phrase(orgUnit.Name ?? "", declensionCase),
            OrgGroup orgGroup => orgGroup.Name,
            _ => actor?.ToString() ?? ""
        };
    }

    private static Employee? EmployeeOf(object actor) => actor switch
    {
        Employee employee => employee,
        Profile profile => profile.RealEmployee,
        Appointment appointment => appointment.Employee,
        _ => null
    };

    private static bool IsViewer(object actor, Employee? viewer) =>
        viewer != null && EmployeeOf(actor)?.Id == viewer.Id;

    private static Gender GenderOf(object actor) => EmployeeOf(actor)?.Gender ?? Gender.Male;

    private static DeclensionCase CaseOf(string form) => form switch
    {
        "g" => DeclensionCase.Genitive,
        "d" => DeclensionCase.Dative,
        "a" => DeclensionCase.Accusative,
        "i" => DeclensionCase.Instrumental,
        "p" => DeclensionCase.Prepositional,
        _ => DeclensionCase.Nominative
    };
}
