namespace Demands.Core.Model.Organization
{
    /// <summary>
    /// Отношение Помощник - Назначение
    /// </summary>
    public class AssistanceRelation : OrgRelation<Employee, Appointment>
    {
        /// <summary>
        /// Top-level unit via the appointment; null when the appointment has no operation unit.
        /// </summary>
        public OrgUnit OrgUnit => this.Appointment.OrgUnit;

        /// <summary>
        /// Назначение.
        /// </summary>
        public Appointment Appointment
        {
            // Appointment and Assistant are named views over Dependent and Principle of the base
            // relation.
            get => Dependent;
            set => Dependent = value;
        }

        /// <summary>
        /// Сотрудник-Помощник.
        /// </summary>
        public Employee Assistant
        {
            get => Principle;
            set => Principle = value;
        }

        /// <summary>
        /// Признак можно ли открывать к ознакомлению бумаги секретной направленности.
        /// </summary>
        public bool CanAccessSecurityClassificationDocuments { get; set; }

        /// <summary>
        /// Удостоверятся что назначение активно.
        /// </summary>
        public bool IsActual => Appointment.IsActive;
    }
}
