using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Services.Exceptions;
using Demands.Services.Registries.ComponentTypes;

namespace Demands.Services.Registries;

/// <summary>
/// A registry number is its components rendered one after another by the component type their
/// TypeName names (the registered <see cref="IRegistryNumberComponentType"/>s); a separator is
/// written only when the components on both sides of it rendered something.
/// </summary>
public class RegistryService(IRegistryCache cache, IEnumerable<IRegistryNumberComponentType> componentTypes) : IRegistryService
{
    /// <summary>
    /// One reservation at a time, so a counter and the number built around it are not interleaved
    /// with another registration's.
    /// </summary>
    private static readonly SemaphoreSlim ReservationLock = new(1, 1);

    private IDocumentNumberDataService DocumentNumberData => Core.Service<IDocumentNumberDataService>.GetInstance();

    public Registry Get(Guid id)
    {
        return cache.Get(id);
    }

    public List<string> GetNumberExample(List<RegistryNumberComponent> components)
    {
        return components.Select(x => GetComponentType(x).RenderExample(x)).ToList();
    }

    public async Task<string> ReserveNumber(Document document, Registry registry, DateTime registrationDate)
    {
        await ReservationLock.WaitAsync();
        try
        {
            // Only the date of registration counts for the counters, not its time of day.
            var values = registry.NumberComponents
                .Select(x => GetComponentType(x).Render(document, registry, x, registrationDate.Date))
                .ToList();

            var counterIndexes = registry.NumberComponents
                .Select((x, i) => (x.TypeName, Index: i))
                .Where(x => x.TypeName == CounterComponentType.TypeName);
            if (counterIndexes.Any(x => string.IsNullOrEmpty(values[x.Index])))
            {
                throw new RegistrationNumberCanNotBeReservedException();
            }

            return string.Concat(values.Where((_, i) => !IsHiddenSeparator(registry.NumberComponents, values, i)));
        }
        finally
        {
            ReservationLock.Release();
        }
    }

    public void ValidateComponents(IReadOnlyList<RegistryNumberComponent> components)
    {
        if (components == null || components.Count == 0)
        {
            throw new ValidationException("Добавьте компоненты номера");
        }

        foreach (var component in components)
        {
            GetComponentType(component).Validate(component);
        }

        var repeatedUnique = components.GroupBy(x => x.TypeName)
            .Where(x => x.Count() > 1)
            .Select(x => GetComponentType(x.First()))
            .FirstOrDefault(x => x.IsUnique);
        if (repeatedUnique != null)
        {
            throw new ValidationException($"Компонент {repeatedUnique.DisplayName} может быть в номере только один");
        }

        for (var i = 0; i < components.Count; i++)
        {
            if (IsSeparator(components[i]) &&
                (i == 0 || i == components.Count - 1 || IsSeparator(components[i - 1]) || IsSeparator(components[i + 1])))
            {
                throw new ValidationException("Разделитель может находиться только между двух других элементов");
            }
        }
    }

    /// <summary>
    /// The registry's counter for this year then stands at newCounter, so the next number reserved
    /// is greater; a counter that has not been started yet is started at newCounter.
    /// </summary>
    public void SetCounter(Registry registry, int newCounter)
    {
        if (newCounter < 1)
        {
            throw new ValidationException("Значение счетчика должно быть больше нуля");
        }

        var context = registry.Id.ToString();
        var today = Common.SystemTime.Today;
        if (!DocumentNumberData.TrySetNumberByContext(context, today, newCounter))
        {
            DocumentNumberData.ReserveRegistrationNumber(context, today, newCounter);
        }
    }

    /// <summary>
    /// Validates the registry, saves it at once in a change list of its own and puts it in the cache.
    /// </summary>
    public async Task CreateOrUpdate(Registry registry)
    {
        if (string.IsNullOrWhiteSpace(registry.Name))
        {
            throw new ValidationException("Укажите название реестра");
        }

        if (registry.RetroactiveRegistrationStrategy == null)
        {
            throw new ValidationException("Укажите стратегию регистрации задним числом");
        }

        ValidateComponents(registry.NumberComponents);

        ChangeStorage.NewNestedList();
        ChangeStorage.Update(registry.ToDataDTO());
        await ChangeStorage.SaveNestedListChanges();

        cache.AddOrUpdate(registry);
    }

    private IRegistryNumberComponentType GetComponentType(RegistryNumberComponent component)
    {
        return componentTypes.FirstOrDefault(x => x.Name == component.TypeName)
               ?? throw new ValidationException($"Неизвестный компонент номера \"{component.TypeName}\"");
    }

    private static bool IsSeparator(RegistryNumberComponent component)
    {
        return component.TypeName == SeparatorComponentType.TypeName;
    }

    private static bool IsHiddenSeparator(IReadOnlyList<RegistryNumberComponent> components, List<string> values, int index)
    {
        return IsSeparator(components[index]) &&
               (index == 0 || index == components.Count - 1 ||
                string.IsNullOrEmpty(values[index - 1]) || string.IsNullOrEmpty(values[index + 1]));
    }
}
