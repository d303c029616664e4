// Stand-in for the fonts wkhtmltopdf takes from the system: PDFsharp needs a font resolver off Windows.
// Every family resolves to DejaVu Sans (Debian's fonts-dejavu-core), or Arial on Windows, which carry Cyrillic.
using PdfSharp.Fonts;

namespace DinkToPdf;

internal class SystemFontResolver : IFontResolver
{
    public const string Family = "DejaVu Sans";

    private static readonly string[] FontDirectories =
        ["/usr/share/fonts", "/usr/local/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts)];

    private static readonly string[] FontFiles = ["DejaVuSans.ttf", "arial.ttf"];

    private static readonly Lazy<byte[]> Font = new(() =>
    {
        var path = FontFiles
            .SelectMany(file => FontDirectories.Where(d => d.Length > 0 && Directory.Exists(d))
                .SelectMany(d => Directory.EnumerateFiles(d, file, SearchOption.AllDirectories)))
            .FirstOrDefault()
            ?? throw new InvalidOperationException("No DejaVuSans.ttf found; install the fonts-dejavu-core package.");
        return File.ReadAllBytes(path);
    });

    public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new(Family);

    public byte[] GetFont(string faceName) => Font.Value;
}
