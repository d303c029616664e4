/*
 * Pairs a paper size with margins and defines the two fixed layouts that the HTML-to-PDF converter
 * picks between.
 */
using DinkToPdf;

// ReSharper disable once CheckNamespace
namespace Demands.Printing.DinkToDPF
{
    public class PageConfiguration
    {
        public PageConfiguration(PechkinPaperSize paperSize, MarginSettings margins)
        {
            PaperSize = paperSize;
            Margins = margins;
        }

        public PechkinPaperSize PaperSize { get; }
        public MarginSettings Margins { get; }
    }

    internal static class PageConfigurations
    {
        /// <summary>
        /// A4 with no side margins and 1 cm margins at top and bottom.
        /// </summary>
        public static readonly PageConfiguration A4 = new(PaperKind.A4, new MarginSettings
        {
            Right = 0,
            Left = 0,
            Top = 1,
            Bottom = 1,
            Unit = Unit.Centimeters
        });

        /// <summary>
        /// ID-1 card size, 85.60 by 53.98 mm, printed edge to edge with zero margins on every side.
        /// </summary>
        public static readonly PageConfiguration ID1 = new(new PechkinPaperSize("85.60mm", "53.98mm"),
            new MarginSettings
            {
                Right = 0,
                Left = 0,
                Top = 0,
                Bottom = 0,
                Unit = Unit.Centimeters
            });
    }
}
