// Stand-in for Aspose.Pdf (a paid library): opens a PDF, lets its Creator and Producer be changed and
// saves it, through PdfPig, which writes the document information as it is given.
using UglyToad.PdfPig;
using UglyToad.PdfPig.Writer;

namespace Aspose.Pdf;

public class Document : IDisposable
{
    private readonly PdfDocument _document;

    /// <summary>Reads the PDF from the stream's current position.</summary>
    public Document(Stream stream)
    {
        using var bytes = new MemoryStream();
        stream.CopyTo(bytes);
        _document = PdfDocument.Open(bytes.ToArray());
        Info = new DocumentInfo
        {
            Title = _document.Information.Title,
            Author = _document.Information.Author,
            Subject = _document.Information.Subject,
            Keywords = _document.Information.Keywords,
            Creator = _document.Information.Creator,
            Producer = _document.Information.Producer
        };
    }

    public DocumentInfo Info { get; }

    /// <summary>Writes the pages with the document information as Info holds it.</summary>
    public void Save(Stream stream)
    {
        using var builder = new PdfDocumentBuilder();
        builder.DocumentInformation.Title = Info.Title;
        builder.DocumentInformation.Author = Info.Author;
        builder.DocumentInformation.Subject = Info.Subject;
        builder.DocumentInformation.Keywords = Info.Keywords;
        builder.DocumentInformation.Creator = Info.Creator;
        builder.DocumentInformation.Producer = Info.Producer;
        for (var page = 1; page <= _document.NumberOfPages; page++)
            builder.AddPage(_document, page);
        stream.Write(builder.Build());
    }

    public void Dispose() => _document.Dispose();
}

public class DocumentInfo
{
    internal string Title { get; set; }
    internal string Author { get; set; }
    internal string Subject { get; set; }
    internal string Keywords { get; set; }

    public string Creator { get; set; }
    public string Producer { get; set; }
}
