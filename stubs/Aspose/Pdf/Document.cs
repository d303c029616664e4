// Stand-in for Aspose.Pdf (a paid library): opens a PDF, lets its Creator and Producer be changed and
// saves it, through PDFsharp.
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf;

public class Document : IDisposable
{
    private readonly PdfDocument _document;

    /// <summary>Reads the PDF from the stream's current position.</summary>
    public Document(Stream stream)
    {
        _document = PdfReader.Open(stream, PdfDocumentOpenMode.Modify);
        Info = new DocumentInfo(_document.Info);
    }

    public DocumentInfo Info { get; }

    public void Save(Stream stream) => _document.Save(stream, false);

    public void Dispose() => _document.Dispose();
}

public class DocumentInfo
{
    private readonly PdfDocumentInformation _info;

    internal DocumentInfo(PdfDocumentInformation info) => _info = info;

    public string Creator
    {
        get => _info.Creator;
        set => _info.Creator = value;
    }

    public string Producer
    {
        get => _info.Producer;
        set => _info.Elements.SetString("/Producer", value);
    }
}
