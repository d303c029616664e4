namespace Demands.Core.Model.Organization
{
    /// <summary>
    /// Отношение Кооринатора-Сотрудника,
    /// </summary>
    public class CoordinatorRelation : EmployeeOrgUnitRelation
    {
        /// <summary>
        /// Разрешено подписывать документы.
        /// </summary>
        public bool AllowSignDocument { get; set; }
        
        /// <summary>
        /// Разрешено создание и подписание исходящих и ВД документов.
        /// </summary>
        public bool AllowWorkWithOutgoingDocument { get; set; }
    }
}
