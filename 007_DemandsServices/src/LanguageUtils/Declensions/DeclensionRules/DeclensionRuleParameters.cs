namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules;

using Core;
using Core.Model;
using Core.Model.Organization;

/// <summary>
/// Что склоняется и как: слово (или несколько слов), его предметная область, падеж и пол
/// </summary>
public class DeclensionRuleParameters
{
    public string Text { get; init; }

    public TextType TextType { get; init; }

    public DeclensionCase DeclensionCase { get; init; }

    /// <summary>
    /// Null when the gender is not known, as for phrases.
    /// </summary>
    public Gender? Gender { get; init; }
}
