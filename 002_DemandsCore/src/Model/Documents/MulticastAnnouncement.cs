/*
 * Typed properties over the document's CustomFields, each kept under its own fixed key.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Documents;

/// <summary>
/// Широковещательное объявление.
/// </summary>
public class MulticastAnnouncement : Document
{
    /// <summary>
    /// Список получателей.
    /// </summary>
    public List<OrgUnit> ReceiversOrgUnits
    {
        // A missing key or a null set yields a stored empty list, so this getter never returns
        // null.
        get => GetCollectionFieldValue<List<OrgUnit>>("multicastAnnouncementReceivers");
        set => SetCollectionFieldValue("multicastAnnouncementReceivers", value);
    }

    /// <summary>
    /// Флаг "Важное".
    /// </summary>
    public bool? IsImportant
    {
        get => GetFieldValue<bool?>("multicastAnnouncementImportant");
        set => SetFieldValue("multicastAnnouncementImportant", value);
    }
}
