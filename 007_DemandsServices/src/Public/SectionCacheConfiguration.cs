/*
 * Holds an optional absolute cache expiration, in minutes, as custom configuration.
 */
namespace Demands.Services.Public;

public class SectionCacheConfiguration : Solo.Toolbox.Configurations.ICustomConfiguration
{
    public int? AbsoluteExpirationMinutes { get; set; }
}
