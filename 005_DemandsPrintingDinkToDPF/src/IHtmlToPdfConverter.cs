/*
 * Contract for turning an HTML string and its render options into a PDF stream.
 */
using System.IO;
using Demands.Services.Templates;

// ReSharper disable once CheckNamespace
namespace Demands.Printing.DinkToDPF;

public interface IHtmlToPdfConverter
{
    Stream ConvertToPDF(string htmlContent, PdfRenderOptions options);
}
