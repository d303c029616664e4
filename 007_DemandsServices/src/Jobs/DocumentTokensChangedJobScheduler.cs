using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;
using Demands.Services.Public;
using Solo.Toolbox.Common;

namespace Demands.Services.Jobs;

/// <summary>
/// Rebuilds the search index entry of the document from its stored details; a document that is no
/// longer stored is taken out of the index. One rebuild of a document runs at a time, each from the
/// details stored when it starts, so the last one writes the latest; then the section counters follow
/// what the index has taken in.
/// </summary>
public class DocumentTokensChangedJobScheduler : JobScheduler<DocumentTokensChangedJob>
{
    private static IDocumentService DocumentService => Core.Service<IDocumentService>.GetInstance();

    private static ISearchEngine SearchEngine => Core.Service<ISearchEngine>.GetInstance();

    private static ICounterUpdateService Counters => Core.Service<ICounterUpdateService>.GetInstance();

    private static readonly KeyLock<Guid> Rebuilds = new();

    protected override void Schedule(DocumentTokensChangedJob job)
    {
        var documentId = job.DocumentId;
        JobStorage.ScheduleJob(() => Execute(documentId), job.Priority);
    }

    public async Task Execute(Guid documentId)
    {
        await Rebuilds.EnterLock(documentId);
        try
        {
            var details = await DocumentService.GetDetails(documentId);
            if (details == null)
            {
                await SearchEngine.Delete(documentId);
            }
            else
            {
                await SearchEngine.Update(details);
            }

            Counters.OnDocumentIndexed(documentId);
        }
        finally
        {
            Rebuilds.ExitLock(documentId);
        }
    }
}
