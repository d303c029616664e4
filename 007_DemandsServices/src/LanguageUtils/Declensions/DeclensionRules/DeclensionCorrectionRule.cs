namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules;

using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Model;

/// <summary>
/// Заданное вручную склонение (<see cref="DeclensionCorrection"/>): применяется к тексту, чей
/// именительный падеж совпадает с исправлением того же типа текста, если форма для падежа задана.
/// </summary>
public class DeclensionCorrectionRule : IDeclensionRule
{
    public IReadOnlyList<TextType> ApplyScope { get; } = Enum.GetValues<TextType>().Distinct().ToList();

    public bool CanApply(DeclensionRuleParameters parameters) => Find(parameters) != null;

    public string Apply(DeclensionRuleParameters parameters) => Find(parameters) ?? parameters.Text;

    private static string? Find(DeclensionRuleParameters parameters)
    {
        var correction = Language.Declension.GetAllCacheRecords(parameters.TextType)
            .FirstOrDefault(x => string.Equals(x.Nominative?.Trim(), parameters.Text.Trim(), StringComparison.OrdinalIgnoreCase));
        var form = parameters.DeclensionCase switch
        {
            DeclensionCase.Nominative => correction?.Nominative,
            DeclensionCase.Genitive => correction?.Genitive,
            DeclensionCase.Dative => correction?.Dative,
            DeclensionCase.Accusative => correction?.Accusative,
            DeclensionCase.Instrumental => correction?.Instrumental,
            DeclensionCase.Prepositional => correction?.Prepositional,
            _ => throw new ArgumentOutOfRangeException(nameof(parameters), parameters.DeclensionCase, null)
        };
        return string.IsNullOrWhiteSpace(form) ? null : form.Trim();
    }
}
