/*
 * Lowercase login provider keys for negotiate, windows and basic authentication.
 */
namespace Demands.Core
{
    public static class WellKnownLoginProviders
    {
        public const string Negotiate = "negotiate";
        public const string Windows = "windows";
        public const string Basic = "basic";
    }
}
