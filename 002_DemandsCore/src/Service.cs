namespace Demands.Core
{
    /// <summary>
    /// Static service locator; both delegates are those of <see cref="Common.Service"/>, so one
    /// locator serves every caller. They stay null until assigned, so calling them before setup
    /// throws.
    /// </summary>
    public static class Service
    {
        public static Func<Type, object> GetInstance
        {
            get => Common.Service.GetInstance;
            set => Common.Service.GetInstance = value;
        }

        public static Func<Type, IEnumerable<object>> GetInstances
        {
            get => Common.Service.GetInstances;
            set => Common.Service.GetInstances = value;
        }
    }
}
