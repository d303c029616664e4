namespace Demands.Core.Model.Organization
{
    /// <summary>
    /// Contract with an employee; IsEdmsAccepted has three states, where null means absent from
    /// electronic workflow.
    /// </summary>
    public class EmployeeContract : Entity
    {
        /// <summary>
        /// Внешний идентификатор.
        /// </summary>
        public string? ExternalId { get; set; }

        /// <summary>
        /// Дата подписания.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Номер.
        /// </summary>
        public string? Number { get; set; }

        /// <summary>
        /// Подтвержден в ЭДО.
        /// <see langword="null"/> означает отсутствие договора в ЭДО.
        /// </summary>
        public bool? IsEdmsAccepted { get; set; }
    }
}
