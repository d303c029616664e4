/*
 * Download mode names as string constants. Preview's value is inline, not preview.
 */
namespace Demands.Application.View
{
    public static class WellKnownDownloadMode
    {
        public const string Default = "default";
        public const string Preview = "inline";
        public const string PreviewInNewTab = "previewInNewTab";
        public const string Verified = "verified";
    }
}
