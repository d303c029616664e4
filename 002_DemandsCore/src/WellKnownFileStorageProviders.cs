/*
 * Provider names for folder and online file storage, in PascalCase.
 */
namespace Demands.Core
{
    public static class WellKnownFileStorageProviders
    {
        public const string Folder = "Folder";
        public const string OnlineStorage = "OnlineStorage";
    }
}
