using System.IO;
using Aspose.Pdf;

// ReSharper disable once CheckNamespace
namespace Demands.Printing.DinkToDPF;

public static class PdfHelper
{
     /// <summary>
     /// Empties the Creator and Producer fields and saves the result back into the same stream,
     /// which is returned to the caller, who owns it.
     /// </summary>
     public static Stream ClearMetadata(byte[] pdfBytes)
     {
          var outputMs = new MemoryStream(0);
          outputMs.Write(pdfBytes);

          using (var pdfDocument = new Document(outputMs))
          {
               pdfDocument.Info.Creator = "";
               pdfDocument.Info.Producer = "";
               pdfDocument.Save(outputMs);
               return outputMs;
          }
     }
}
