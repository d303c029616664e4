// Stand-in for the host SDK's Solo.Toolbox.Configurations: names the section a configuration class is bound from.
namespace Solo.Toolbox.Configurations;

[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public class ConfigurationAttribute : Attribute
{
    public ConfigurationAttribute(string key)
    {
        Key = key;
    }

    /// <summary>
    /// The configuration section key.
    /// </summary>
    public string Key { get; }
}
