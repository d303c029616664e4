/*
 * Extension helpers that read an employee's appointments, labor-protection certificates, proxy
 * procurations and phones, and turn them into lists or display strings. Each method is one query
 * over the employee's collections. The only chaining is that the Employee overload of the
 * power-of-attorney string passes the granter's Id to the Guid overload.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Extensions;

using System;
using System.Collections.Generic;
using System.Linq;
using Extensions;

public static class EmployeeExtentions
{
    /// <summary>
    /// Получить все табельные номера сотрудника
    /// </summary>
    public static List<string> GetTabelNumbers(this Employee self)
    {
        // Only active appointments with a non-empty tabel number are kept. Descending order on
        // IsMain puts the main appointment's number first, because false sorts before true. The
        // result is an empty list, not null, when nothing qualifies.
        return self.Appointments.Where(x => x.IsActive && !x.TabelNumber.IsNullOrEmpty()).OrderByDescending(x => x.IsMain)
            .Select(x => x.TabelNumber)
            .ToList();
    }

    /// <summary>
    /// Получить актуальный сертификат охраны труда
    /// </summary>
    public static LaborProtectionCertificate GetActualLaborProtectionCertificate(this Employee self)
    {
        // Of the unexpired certificates, the one with the latest IssueDate is returned. The result
        // is null when there are none or all are expired.
        return self.LaborProtectionCertificates.Where(x => !x.IsExpired).OrderByDescending(x => x.IssueDate).FirstOrDefault();
    }

    public static IEnumerable<TEmployee> OrderByFullName<TEmployee>(this IEnumerable<TEmployee> self)
        where TEmployee : IEmployee
    {
        // The LINQ ordering is stable and deferred, so it runs when enumerated and keeps the input
        // order for identical full names.
        return self.OrderBy(x => x.LastName)
            .ThenBy(x => x.FirstName)
            .ThenBy(x => x.MiddleName);
    }

    /// <summary>
    /// Получить строку для доверенности сотрудника от определенного лица
    /// </summary>
    /// <param name="self">Сотрудник</param>
    /// <param name="granterEmployee">Сотрудник от которого получены полномочия</param>
    /// <returns>Строка для доверенности</returns>
    public static string GetPowerOfAttorneyString(this Employee self, Employee granterEmployee)
    {
        // granterEmployee must not be null, because its Id is read before the other overload is
        // called.
        return GetPowerOfAttorneyString(self, granterEmployee.Id);
    }
    
    public static string GetPowerOfAttorneyString(this Employee self, Guid granterEmployeeId)
    {
        // Ordering happens before the IsActive test, so the result is the newest still-active
        // procuration from this granter, even when a newer inactive one exists.
        var proc = self.ProxyProcurations
            .Where(x => x.Granter.Id == granterEmployeeId)
            .OrderByDescending(x => x.IssueDate)
            .FirstOrDefault(x => x.IsActive);
        if (proc == null)
        {
            return null;
        }

        // The external Number is used only when InternalNumber is empty and the procuration is not
        // machine-readable. Otherwise InternalNumber is used even if it is empty; for example, an
        // empty InternalNumber with IsMachineReadable true gives the date-only form.
        var number = proc.InternalNumber.IsNullOrEmpty() && !proc.IsMachineReadable ? proc.Number : proc.InternalNumber;
        return number.IsNullOrEmpty() ? $"от {proc.IssueDate:dd.MM.yyyy} г." : $"№ {number} от {proc.IssueDate:dd.MM.yyyy} г.";
    }

    public static string GetPhones(this Employee self, string prefix = "тел")
    {
        // Returns null, not an empty string, when there are no phones. Otherwise it returns the
        // prefix, a space and the string from ToCommaSeparatedString.
        return self.Phones.Any() ? prefix + " " + self.Phones.ToCommaSeparatedString() : null;
    }
}
