using Demands.Core;
using Demands.Core.Model.Organization;

namespace Demands.Services.LanguageUtils.Declensions;

public static class PersonDeclensionExtensions
{
    /// <summary>
    /// Фамилия с инициалами в указанном падеже, склонённая данным сервисом
    /// </summary>
    public static string LastNameWithInitials(this IPerson self, IDeclensionService declension, DeclensionCase declensionCase)
    {
        return declension.LastNameWithInitials(self, declensionCase);
    }
}
