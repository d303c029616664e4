using Demands.Common;
using Demands.Core.Model.Extensions;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Сертификат ЭП, выданный сотруднику
/// </summary>
public class EmployeeDigitalSignature : Entity
{
    /// <summary>
    /// Серийный номер сертификата ЭП в 16-ричном представлении
    /// </summary>
    public string? SerialNumber { get; set; }

    /// <summary>
    /// Дата начала действия сертификата
    /// </summary>
    public DateTime? ValidFromDate { get; set; }

    /// <summary>
    /// Дата окончания действия сертификата ЭП
    /// </summary>
    public DateTime? ValidToDate { get; set; }

    /// <summary>
    /// Владелец сертификата ЭП
    /// </summary>
    public DigitalSignatureCertificateOwner CertificateOwner { get; set; }

    /// <summary>
    /// Организация, в которой выдан сертификат ЭП
    /// </summary>
    public OrgUnit? Organization { get; set; }

    /// <summary>
    /// Сотрудник, которому выдан сертификат ЭП
    /// </summary>
    public Employee? Employee { get; set; }

    /// <summary>
    /// Действительна ли подпись
    /// </summary>
    public bool IsValid => (!ValidFromDate.HasValue || SystemTime.Today >= ValidFromDate) &&
                           (!ValidToDate.HasValue || SystemTime.Today <= ValidToDate.Value);
}
