// Stand-in for DinkToPdf (the wkhtmltopdf wrapper, not served by NuGet): the document and settings
// types that Demands.Printing.DinkToDPF fills in. SynchronizedConverter turns them into a PDF.
using System.Globalization;

namespace DinkToPdf;

public class HtmlToPdfDocument
{
    public GlobalSettings GlobalSettings { get; set; } = new();

    public List<ObjectSettings> Objects { get; } = [];
}

public class GlobalSettings
{
    /// <summary>Written into the PDF's Title field.</summary>
    public string DocumentTitle { get; set; }

    public PechkinPaperSize PaperSize { get; set; } = PaperKind.A4;

    public MarginSettings Margins { get; set; } = new();

    public Orientation Orientation { get; set; }
}

public class ObjectSettings
{
    public string HtmlContent { get; set; }

    public WebSettings WebSettings { get; set; } = new();
}

public class WebSettings
{
    /// <summary>Kept for callers; the HTML comes in as a .NET string, so no decoding is needed.</summary>
    public string DefaultEncoding { get; set; }
}

public class MarginSettings
{
    public double? Top { get; set; }
    public double? Bottom { get; set; }
    public double? Left { get; set; }
    public double? Right { get; set; }
    public Unit Unit { get; set; }

    internal double ToPoints(double? value) => (value ?? 0) * Unit switch
    {
        Unit.Centimeters => 72 / 2.54,
        _ => throw new ArgumentOutOfRangeException(nameof(Unit), Unit, null)
    };
}

public enum Unit
{
    Centimeters
}

public enum Orientation
{
    Portrait,
    Landscape
}

public enum PaperKind
{
    A4
}

/// <summary>A paper size as two lengths in millimetres ("85.60mm").</summary>
public class PechkinPaperSize
{
    public PechkinPaperSize(string width, string height)
    {
        Width = width;
        Height = height;
    }

    public string Width { get; }
    public string Height { get; }

    public static implicit operator PechkinPaperSize(PaperKind kind) => kind switch
    {
        PaperKind.A4 => new PechkinPaperSize("210mm", "297mm"),
        _ => throw new ArgumentOutOfRangeException(nameof(kind), kind, null)
    };

    internal static double ToPoints(string length)
    {
        var text = length.Trim();
        return text.EndsWith("mm")
            ? double.Parse(text[..^2], NumberStyles.Float, CultureInfo.InvariantCulture) * 72 / 25.4
            : throw new FormatException($"Unknown paper length unit: '{length}'");
    }
}
