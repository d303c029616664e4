namespace Demands.Core.Model.Organization
{
    /// <summary>
    /// Паспортные данные человека
    /// </summary>
    public class Passport
    {
        /// <summary>
        /// Имя
        /// </summary>
        public string? FirstName { get; set; }

        /// <summary>
        /// Фамилия
        /// </summary>
        public string? LastName { get; set; }

        /// <summary>
        /// Отчество
        /// </summary>
        public string? MiddleName { get; set; }

        /// <summary>
        /// Дата рождения
        /// </summary>
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Серия
        /// </summary>
        public string? Series { get; set; }

        /// <summary>
        /// Номер
        /// </summary>
        public string? Number { get; set; }

        /// <summary>
        /// Дата выдачи
        /// </summary>
        public DateTime? Date { get; set; }

        /// <summary>
        /// Кем выдан (наименование )
        /// </summary>
        public string? Granter { get; set; }
    }
}
