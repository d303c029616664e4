namespace Demands.Services.LanguageUtils.Declensions.DeclensionRules;

using System.Collections.Generic;
using Core.Model;

/// <summary>
/// Правило склонения для отдельного слова или нескольких слов
/// </summary>
public interface IDeclensionRule
{
    /// <summary>
    /// Область применения (если значение состоит из нескольких значений итоговой строки в предметных областях)
    /// </summary>
    IReadOnlyList<TextType> ApplyScope { get; }

    /// <summary>
    /// Проверка, можно ли применить правило к указанному слову
    /// </summary>
    bool CanApply(DeclensionRuleParameters parameters);

    /// <summary>
    /// Метод выполняет склонение по определенному правилу
    /// </summary>
    string Apply(DeclensionRuleParameters parameters);
}
