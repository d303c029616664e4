using Demands.Core.Model.Registries;

namespace Demands.Services.Registries;

/// <summary>
/// <para>
/// Кеширует объекты реестров.
/// </para>
/// </summary>
public interface IRegistryCache
{
    /// <summary>
    /// Добавляет объект в кеш. Если объект уже есть в кеше, возвращает старое значение.
    /// </summary>
    Registry Get(Guid id);

    /// <summary>
    /// Индексирует объект в кеш.
    /// </summary>
    void AddOrUpdate(Registry registry);
}
