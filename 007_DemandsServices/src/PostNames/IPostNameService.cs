using Demands.Core;
using Demands.Core.Model.Organization;

namespace Demands.Services.PostNames;

/// <summary>
/// Formats for showing an org unit inside a post name; Name is explicitly zero, so it is the
/// default.
/// </summary>
public enum OrgUnitNameFormat
{
    /// <summary>
    /// Полное наименование
    /// </summary>
    Name = 0,

    /// <summary>
    /// Номер
    /// </summary>
    Number,

    /// <summary>
    /// С условным обозначением
    /// </summary>
    NumberWithSymbol
}

public interface IPostNameService
{
    /// <summary>
    /// Должность, включая номер подразделения, на котором занято должность.
    /// Например: начальник АСУ P-10
    /// </summary>
    /// <param name="self"></param>
    /// <param name="declensionCase"></param>
    string GetPostNameWithOrgUnitNumber(Appointment self, DeclensionCase? declensionCase = null);

    /// <summary>
    /// The organisation is added only when addOrganization is true; forceForceAssistant adds whom an
    /// assistant assists.
    /// </summary>
    string GetFullPostNameWithOrganization(Appointment self, bool addOrganization = false, bool forceForceAssistant = false);

    string GetPostNameWithOrganization(Appointment self);

    /// <summary>
    /// Должность, включая номер подразделения, на котором занято должность.
    /// Например: начальник АСУ P-10
    /// </summary>
    /// <param name="self"></param>
    /// <param name="declensionCase"></param>
    /// <returns>Оригинальное написание в случае неудачи склонения</returns>
    string GetFullPostNameInDeclension(Appointment self, DeclensionCase? declensionCase = null);

    /// <summary>
    /// Должность, включая номер подразделения, на котором занято должность.
    /// Например: начальник АСУ P-10
    /// </summary>
    /// <param name="self"></param>
    /// <param name="declensionCase"></param>
    /// <returns>Оригинальное написание</returns>
    string GetFullPostNameInDeclensionOrNull(Appointment self, DeclensionCase? declensionCase = null);

    /// <summary>
    /// Same as GetFullPostNameWithOrganization, but the name says null is returned instead of a
    /// value.
    /// </summary>
    string GetFullPostNameWithOrganizationOrNull(Appointment self, bool addOrganization = false);

    /// <summary>
    /// General form in which the formatting is set entirely by the settings object.
    /// </summary>
    string GetPostName(Appointment appointment, PostNameFormatterSettings settings);
}
