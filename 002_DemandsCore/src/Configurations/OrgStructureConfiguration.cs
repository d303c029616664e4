using Solo.Toolbox.Configurations;

namespace Demands.Core.Configurations
{
    /// <summary>
    /// Конфигурация Orgstructure
    /// </summary>
    public class OrgStructureConfiguration : ICustomConfiguration
    {
        /// <summary>
        /// Ссылка на OrgStructure Api
        /// </summary>
        public string ApiHost { get; set; }

        /// <summary>
        /// Ссылка на OrgStructure Api для http редиректа
        /// </summary>
        public string RedirectUrl { get; set; }

        /// <summary>
        /// Использовать заглушку
        /// </summary>
        public bool UseFakes { get; set; }

        /// <summary>
        /// Путь к заглушечному JSON-файлу организации
        /// </summary>
        public string FakeOrganizationJSONFilePath { get; set; }

        /// <summary>
        /// Режим сортировки организаций/оргединиц
        /// </summary>
        public OrganizationSortingMode OrganizationSortingMode { get; set; }

        /// <summary>
        /// Если true либо не указано в поле "ФИО и оргединица" отображается полное название оргединицы и организации.
        /// Иначе false - Сокращённое оргединицы и организации.
        /// </summary>
        public bool? ShowOrganizationInPostNameAndOrgUnitName { get; set; }
    }
}
