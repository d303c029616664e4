/*
 * Overlays scratch files onto a document file. All scratches are downloaded by id at the same time
 * as the target file loads. They are then applied one by one, each overlay taking the previous
 * result as its input. The supported attachment extensions are the converter's convertible
 * extensions plus ".pdf".
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Services.Attachments;

namespace Demands.Services
{
  public class ScratchService
  {
    private readonly IFileDataService _fileDataService;
    private readonly IScratchOverlayService _scratchOverlayService;
    private readonly IFileConverter _fileConverter;

    public List<string> GetSupportedAttachmentExtensions()
    {
      var result = _fileConverter.GetConvertibleExtensions().ToList();
      result.Add(".pdf");
      return result;
    }

    public async Task<Stream> OverlayScratches(Task<Stream> getFileTask, IEnumerable<Scratch> scratches, CancellationToken ct)
    {
      var scratchFilesTasks = scratches.Select(x => _fileDataService.Download(x.Id, ct)).ToList();
      // Waits for every download and the target file before any overlay starts, so one failed task
      // faults the whole call.
      await Task.WhenAll(scratchFilesTasks.Cast<Task>().Union(getFileTask));
      var file = getFileTask.Result;
      // Scratches are applied in the order given; with no scratches, the original file stream is
      // returned unchanged.
      foreach (var scratchFile in scratchFilesTasks.Select(x => x.Result))
        file = await OverlayScratch(scratchFile.FileStream, file);
      return file;
    }

    private Task<Stream> OverlayScratch(Stream scratchFile, Stream targetFile)
    {
      // Both streams are read fully into memory before the overlay service is called.
      return _scratchOverlayService.OverlayScratch(scratchFile.ReadFully(), targetFile.ReadFully());
    }

    public ScratchService(IScratchOverlayService scratchOverlayService,
      IFileConverter fileConverter,
      IFileDataService fileDataService)
    {
      _scratchOverlayService = scratchOverlayService;
      _fileConverter = fileConverter;
      _fileDataService = fileDataService;
    }
  }
}
