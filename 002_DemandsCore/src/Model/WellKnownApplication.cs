namespace Demands.Core.Model;

/// <summary>
/// Every member has an explicit number, and 11 and 13 are unused. Keep existing numbers unchanged,
/// because a saved integer maps back to a member by value. Casting 11 or 13 gives an undefined
/// member rather than an error.
/// </summary>
public enum WellKnownApplication
{
    /// <summary>
    /// Учет нормативно-плановой документации (НПД)
    /// </summary>
    Normas = 0,
    /// <summary>
    /// Администрирование системы "Запросы"
    /// </summary>
    Demands = 1,
    /// <summary>
    /// Управление закупками
    /// </summary>
    TenderManagement = 2,
    /// <summary>
    /// Архив картотеки
    /// </summary>
    CardsArchive = 3,
    /// <summary>
    /// График отпусков
    /// </summary>
    Vacations = 4,
    /// <summary>
    /// Запросы
    /// </summary>
    DemandsDesktop = 5,
    /// <summary>
    /// ЛЗР
    /// </summary>
    CuttingTools = 6,
    /// <summary>
    /// Вход в РПД
    /// </summary>
    RPDEntrance = 7,
    /// <summary>
    /// Ведомостей потребности в материалах
    /// </summary>
    ListOfMaterials = 8,
    /// <summary>
    /// Отчеты об использовании материалов
    /// </summary>
    MaterialReports = 9,
    /// <summary>
    /// Отчетности по коронавирусу
    /// </summary>
    COVID19Report = 10,
    /// <summary>
    /// Инвентаризация ТО
    /// </summary>
    ProductionToolInventory = 12,
    /// <summary>
    /// Формирования отчетности по реведениям ИПЛС
    /// </summary>
    SanatoriumReportGenerator = 14,
    /// <summary>
    /// Конструктор отчетов
    /// </summary>
    DemandsReports = 15,
    Integration1C = 16,
    Nova = 17,
    DiadocIntegration = 18,
    FacsimileCollector = 19,
    SoloConnector = 20,
    TechArchive = 21,
    Connector1C = 22,
    DemandsMobile = 23,
    DocContractorsEditor = 24,

    // Aliases: names other parts use for the members above (same values).
    AdminPortal = Demands, // read by DocumentTypeFactory: the administration application
    Android = DemandsMobile // read by UserViewService: the mobile client
}
