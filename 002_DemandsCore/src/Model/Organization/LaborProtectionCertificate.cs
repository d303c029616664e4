using Demands.Common;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Удостоверение работника по охране труда
/// </summary>
public class LaborProtectionCertificate : ValueObject
{
    /// <summary>
    /// Номер регистрации удостоверения по охране труда
    /// </summary>
    public string Number { get; set; }

    /// <summary>
    /// Дата выдачи удостоверения по охране труда 
    /// </summary>
    public DateTime IssueDate { get; set; }

    /// <summary>
    /// Дата окончания действия удостоверения по охране труда
    /// </summary>
    public DateTime? ExpirationDate { get; set; }

    /// <summary>
    /// Истек ли срок действия удостоверения
    /// </summary>
    public bool IsExpired =>
        ExpirationDate.HasValue
            ? SystemTime.Today > ExpirationDate.Value
            : SystemTime.Today > IssueDate.AddYears(3);

    /// <summary>
    /// Equality uses only the number and the issue date, so certificates that differ only in
    /// expiration date count as equal.
    /// </summary>
    protected override IEnumerable<object?> GetAtomicValues()
    {
        yield return Number;
        yield return IssueDate;
    }
}
