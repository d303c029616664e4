namespace Demands.Services.Attachments;

/// <summary>
/// Overlays a PNG stamp onto a PDF; both inputs are passed whole as byte arrays.
/// </summary>
public interface IScratchOverlayService
{
    /// <summary>
    /// Наведение поверх файла поверх штампа
    /// </summary>
    /// <param name="scratchFile">Штамп в формате png</param>
    /// <param name="targetFile">Файл в формате pdf</param>
    /// <returns></returns>
    Task<Stream> OverlayScratch(byte[] scratchFile, byte[] targetFile);
}
