using AutoMapper;

namespace Demands.Storage;

/// <summary>
/// The shared AutoMapper instance the converters map through. The composition root builds it once
/// from every registered mapping configuration (IAutomapperConfiguration of the converters part):
/// <c>Mapper.Initialize(cfg => configurations.ForEach(x => x.Configure(cfg)))</c>.
/// </summary>
public static class Mapper
{
    private static IMapper _instance;

    private static IMapper Instance =>
        _instance ?? throw new InvalidOperationException("Конфигурация маппинга не построена: вызовите Mapper.Initialize");

    /// <summary>
    /// Builds the mapper from the given configuration; a later call replaces the earlier mapper.
    /// </summary>
    public static void Initialize(Action<MapperConfigurationExpression> configure)
    {
        var expression = new MapperConfigurationExpression();
        configure(expression);
        _instance = new MapperConfiguration(expression).CreateMapper();
    }

    public static T Map<T>(object source) => Instance.Map<T>(source);

    /// <summary>
    /// The options let a caller pass context to the mapping, e.g. <c>x.Items["Document"]</c>.
    /// </summary>
    public static T Map<T>(object source, Action<IMappingOperationOptions<object, T>> options) =>
        Instance.Map(source, options);
}
