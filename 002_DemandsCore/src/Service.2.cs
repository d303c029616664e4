namespace Demands.Core
{
    /// <summary>
    /// Static service locator; both delegates stay null until assigned, so calling them before
    /// setup throws.
    /// </summary>
    public static class Service
    {
        public static Func<Type, object> GetInstance;
        public static Func<Type, IEnumerable<object>> GetInstances;
    }
}
