namespace Demands.Common;

/// <summary>
/// The static service locator. The composition root points both delegates at the built
/// service provider; calling them before that throws.
/// </summary>
public static class Service
{
    public static Func<Type, object> GetInstance;
    public static Func<Type, IEnumerable<object>> GetInstances;
}
