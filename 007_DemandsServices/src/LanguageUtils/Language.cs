using Demands.Core;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.LanguageUtils;

/// <summary>
/// Short access to the language services for code that has no injection, such as note stickers.
/// </summary>
public static class Language
{
    public static IDeclensionService Declension => Service<IDeclensionService>.GetInstance();
}
