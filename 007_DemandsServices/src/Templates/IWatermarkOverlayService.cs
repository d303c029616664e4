/*
 * Declares one async call that takes a PDF stream and WatermarkText and returns a Stream.
 */
using System.IO;

namespace Demands.Services.Templates;

public interface IWatermarkOverlayService
{
    Task<Stream> OverlayWatermarkAsync(Stream pdfStream, WatermarkText text, CancellationToken ct);
}
