using System.IO;
using Aspose.Pdf;

// ReSharper disable once CheckNamespace
namespace Demands.Printing.DinkToDPF;

public static class PdfHelper
{
     /// <summary>
     /// Empties the Creator and Producer fields and saves the result into a new stream, rewound,
     /// which is returned to the caller, who owns it.
     /// </summary>
     public static Stream ClearMetadata(byte[] pdfBytes)
     {
          var outputMs = new MemoryStream(0);
          using var inputMs = new MemoryStream(pdfBytes);

          using (var pdfDocument = new Document(inputMs))
          {
               pdfDocument.Info.Creator = "";
               pdfDocument.Info.Producer = "";
               pdfDocument.Save(outputMs);
               outputMs.Position = 0;
               return outputMs;
          }
     }
}
