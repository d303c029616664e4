namespace Demands.Core.Model.Organization
{
    /// <summary>
    /// Связь табельщика с организацией
    /// </summary>
    public class TimeKeeperRelation : EmployeeOrgUnitRelation
    {
        /// <summary>
        /// Приоритет табельщика
        /// </summary>
        public int? Priority { get; set; }
    }
}
