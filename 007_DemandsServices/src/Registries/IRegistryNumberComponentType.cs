using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;

namespace Demands.Services.Registries;

/// <summary>
/// <para>
/// Описание компонента номера документа.
/// </para>
/// </summary>
public interface IRegistryNumberComponentType
{
    /// <summary>
    /// Имя компонента номера документа.
    /// </summary>
    string Name { get; }
    
    /// <summary>
    /// Отображаемое имя компонента номера документа.
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// Описание компонента номера документа.
    /// </summary>
    string Description { get; }

    /// <summary>
    /// Описание, отображающее условия для обработки этого компонента.
    /// </summary>
    string ConditionDescription { get; }
    
    /// <summary>
    /// Указывает, что в разных реестрах не может быть одинаковых значений компонента
    /// </summary>
    bool IsUnique { get; }

    /// <summary>
    /// Формирует часть номера документа.
    /// </summary>
    string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate);
    
    /// <summary>
    /// Формирует часть номера документа для примера.
    /// </summary>
    string RenderExample(RegistryNumberComponent component);

    /// <summary>
    /// Проверяет корректность компонента.
    /// </summary>
    void Validate(RegistryNumberComponent component);
}
