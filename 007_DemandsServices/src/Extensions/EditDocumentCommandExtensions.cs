/*
 * Produces an edited copy without touching the stored document: it round-trips the document
 * through its data DTO, points the command at the copy while the type's edit action runs, then
 * restores the original.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using System;
using System.Threading.Tasks;
using Demands.Core.Data.Extensions;

namespace Demands.Services.Extensions;

public static class EditDocumentCommandExtensions
{
  public static async Task<Document> GetEditedDocumentCopy(this EditDocumentCommand self)
  {
    var origin = self.Document;
    var dataDTO = origin.ToDataDTO();
    var copy = dataDTO.FromDataDTO();
    self.Document = copy;
    await copy.Type.EditAction.ExecuteAsync(self);
    self.Document = origin;
    return copy;
  }
}
