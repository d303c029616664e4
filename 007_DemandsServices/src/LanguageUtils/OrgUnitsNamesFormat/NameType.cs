namespace Demands.Services.LanguageUtils.OrgUnitsNamesFormat;

/// <summary>
/// Categories of org unit and post names, each with its own name formatting. The summaries show the
/// source form and, in brackets or after an arrow, the formatted form. Values are declared without
/// explicit numbers, so reordering them changes their numeric values.
/// </summary>
enum NameType
{
    /// <summary>
    ///Бюро
    /// </summary>
    Bureau,
    /// <summary>
    /// Группа(_Группа_ << Демо)(Группа<< Демо) 
    /// </summary>
    Group,
    /// <summary>
    /// Дирекция Проектирования (Директор Проектирования)
    /// </summary>
    DesignDept,
    /// <summary>
    /// Дирекция(Директор)
    /// </summary>
    Dept,
    /// <summary>
    /// Цех (Начальник цеха)
    /// </summary>
    Workshop,
    /// <summary>
    /// Управление (Начальник управления)
    /// </summary>
    Management,
    /// <summary>
    /// Генеральный Директор 
    /// </summary>
    General,
    /// <summary>
    /// Главный инженер (Главный Конструктор)
    /// </summary>
    Engineer,
    /// <summary>
    /// Зам. Ген. Директора (Зам. Генерального Директора)
    /// </summary>
    DeputyGeneral,
    /// <summary>
    /// Зам. Главного Конструктора (Зам. Главного Инженера)
    /// </summary>
    DeputyConstructor,
    /// <summary>
    /// Зам. Зам. Главного конструктора (Помощник Главного Кондруктора)
    /// </summary>
    DeputyConstructorHelper,
    /// <summary>
    /// Советник Главного Конструктора (Советник Главного Инженера)
    /// </summary>
    AdvisorConstructor,
    /// <summary>
    /// Гвавный Бухгалтер (Главный Бухгалтер)
    /// </summary>
    AccountantGeneral,
    /// <summary> 
    /// (Секретариат >> Регистрация)
    /// </summary>
    Sms,
    /// <summary>(Профсоюз >> Профком)</summary>
    TradeUnion,
    /// <summary>
    /// Костыль т.к. строки и так уже не читаемы
    /// </summary>
    MilitaryRepresentativeOffice,
    /// <summary>Администрация (Окружная Администрация >> Окр Администрация)</summary>
    Administration,
    /// <summary>Конструктор (КБ - 9 – Коммутация >> Конструктор обособленного подразделения - 9 – Коммутация)</summary>
    Constructor,
    /// <summary>Отдел (Отдел >> Отдел)</summary>
    Department,
    ///<summary>ФИО
    /// Должность | ФИО
    /// </summary>
    PersonName,
    /// <summary>
    /// Округ (Воронежский Окр >> Воронежский Округ)
    /// </summary>
    Area,

    /// <summary>
    /// Отдел (Отдел >> Отдел)
    /// </summary>
    ManagementDepartment
}
