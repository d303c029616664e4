// Stand-in for the host SDK's Solo.Toolbox.Configurations: the marker of a named configuration section.
namespace Solo.Toolbox.Configurations;

/// <summary>
/// A class bound from the configuration section named by its <see cref="ConfigurationAttribute"/>
/// (or, without one, by its type name minus "Configuration").
/// </summary>
public interface ICustomConfiguration
{
}
