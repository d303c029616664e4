/*
 * Immutable record of license terms: organization and CEO names, product, configuration, employee
 * limit, and issue and expiry dates. A new Guid is used as the id unless one is supplied.
 */
using System;

namespace Demands.Core.Model
{
    public record License
    {
        public Guid Id { get; init; } = Guid.NewGuid();
        public string Organization { get; init; }
        public string CEO { get; init; }
        public string Product { get; init; }
        public string Configuration { get; init; }
        public int EmployeesLimit { get; init; }
        public DateTime IssueDate { get; init; }
        public DateTime ExpirationDate { get; init; }
    }
}
