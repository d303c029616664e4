using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;

namespace Demands.Services.Jobs;

/// <summary>
/// Rebuilds the search index entry of the document from its stored details; a document that is no
/// longer stored is taken out of the index.
/// </summary>
public class DocumentTokensChangedJobScheduler : JobScheduler<DocumentTokensChangedJob>
{
    private static IDocumentService DocumentService => Core.Service<IDocumentService>.GetInstance();

    private static ISearchEngine SearchEngine => Core.Service<ISearchEngine>.GetInstance();

    protected override void Schedule(DocumentTokensChangedJob job)
    {
        var documentId = job.DocumentId;
        JobStorage.ScheduleJob(() => Execute(documentId), job.Priority);
    }

    public async Task Execute(Guid documentId)
    {
        var details = await DocumentService.GetDetails(documentId);
        if (details == null)
        {
            await SearchEngine.Delete(documentId);
            return;
        }

        await SearchEngine.Update(details);
    }
}
