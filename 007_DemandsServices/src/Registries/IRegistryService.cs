using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;

namespace Demands.Services.Registries;

/// <summary>
/// <para>
/// Сервис, инкапсулирующий операции с реестрами и кешем их объектов.
/// </para>
/// </summary>
public interface IRegistryService
{
    /// <summary>
    /// Возвращает реестр по идентификатору.
    /// </summary>
    Registry Get(Guid id);

    /// <summary>
    /// Возвращает сформированный по компонентам пример номера документа.
    /// </summary>
    List<string> GetNumberExample(List<RegistryNumberComponent> components);

    /// <summary>
    /// Атомарно получает и обновляет счетчик номеров в реестре. Возвращает номер документа.
    /// </summary>
    Task<string> ReserveNumber(Document document, Registry registry, DateTime registrationDate);

    /// <summary>
    /// Проверяет корректность компонентов.
    /// </summary>
    void ValidateComponents(IReadOnlyList<RegistryNumberComponent> components);

    /// <summary>
    /// Устанавливает счетчик регистрационного номера.
    /// Так как регистрационный номер формируется по шаблону, то это операция также меняет и шаблон счетчика.
    /// </summary>
    void SetCounter(Registry registry, int newCounter);

    /// <summary>
    /// Creates the registry or updates an existing one.
    /// </summary>
    Task CreateOrUpdate(Registry registry);
}
