/*
 * Renders an HTML string to PDF through DinkToPdf, then clears the Creator and Producer metadata
 * and returns the result as a stream. Paper size and margins come from PageConfigurations
 * according to the requested PageSetup. Subclasses can adjust the margins by overriding
 * GetMarginSettings.
 */
using System;
using System.IO;
using Demands.Services.Templates;
using DinkToPdf;

// ReSharper disable once CheckNamespace
namespace Demands.Printing.DinkToDPF
{
    public class HtmlToPdfConverter : IHtmlToPdfConverter
    {
        /// <summary>
        /// One static SynchronizedConverter over a single PdfTools instance is shared by every
        /// converter instance, so conversions run one at a time.
        /// </summary>
        private static readonly SynchronizedConverter Converter = new(new PdfTools());

        public virtual Stream ConvertToPDF(string htmlContent, PdfRenderOptions options)
        {
            // Only A4 and ID1 are mapped; any other PageSetup throws.
            var setup = options.Setup switch
            {
                PageSetup.A4 => PageConfigurations.A4,
                PageSetup.ID1 => PageConfigurations.ID1,
                _ => throw new Exception("Указан необработанный PageSetup")
            };

            // The title falls back to "executeQuery" only when DisplayName is null; an empty name
            // is kept as it is.
            var doc = new HtmlToPdfDocument
            {
                GlobalSettings =
                {
                    DocumentTitle = options.DisplayName ?? "executeQuery",
                    PaperSize = setup.PaperSize,
                    Margins = GetMarginSettings(setup.Margins),
                    Orientation = options.IsLandscape ? Orientation.Landscape : Orientation.Portrait
                },
                Objects =
                {
                    new ObjectSettings
                    {
                        WebSettings = new WebSettings { DefaultEncoding = "utf-8" },
                        HtmlContent = htmlContent
                    }
                }
            };

            var bytes = Converter.Convert(doc);
            return PdfHelper.ClearMetadata(bytes);
        }

        protected virtual MarginSettings GetMarginSettings(MarginSettings marginSettings)
            => marginSettings;
    }
}
