using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Infrastructure;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;

namespace Demands.Tests.Converters;

/// <summary>
/// The document's lists stored by the data converters of the composition root: a memo changed in
/// one operation and read back from the storage in a new one.
/// </summary>
[Collection("Service locator")]
public class DocumentListsDataTests : IDisposable
{
    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    private static readonly Guid Smirnov = new("40000000-0000-0000-0000-000000000006");

    private readonly ServicesHost _host = new();

    private IDocumentService Documents => _host.Get<IDocumentService>();

    public void Dispose() => _host.Dispose();

    private Profile Personal(Guid appointmentId) => Profile.CreatePersonal(_host.Get<IAppointmentService>().Get(appointmentId));

    /// <summary>
    /// Смирнов's memo to Петрова, created and not sent.
    /// </summary>
    private async Task<Document> Created(string title)
    {
        var author = Personal(Smirnov);
        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var document = await Documents.CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = title;
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        create.Receivers = [new DocumentApprover { Appointment = Personal(Petrova).Appointment, Order = 1 }];
        await Documents.ExecuteCommand(create);
        return await Documents.GetDocument(document.Id);
    }

    /// <summary>
    /// The document changed and saved in an operation of its own, then read in a new one.
    /// </summary>
    private async Task<Document> StoredAndReadBack(Document document, Action<Document> change)
    {
        await Documents.ExecuteTransaction(document.Id, async () =>
        {
            var changed = await Documents.GetDocument(document.Id);
            change(changed);
            return changed;
        });

        using (DemandsModule.BeginOperation(_host.Get<IServiceProvider>(), WellKnownApplication.Demands))
        {
            return await Service<IDocumentService>.GetInstance().GetDocument(document.Id);
        }
    }

    [Fact]
    public async Task The_request_and_the_other_relations_are_read_back_with_their_source_documents()
    {
        var request = await Created("Запрос о сверке");
        var addendum = await Created("Приложение к запросу");
        var answer = await Created("Ответ на запрос");

        var reloaded = await StoredAndReadBack(answer, x =>
        {
            x.Request = request.ToInfo();
            x.Relations.Add(new DocumentRelationInfo { Id = Guid.NewGuid(), Type = DocumentRelationType.DocumentAddendum, Source = addendum.ToInfo() });
        });

        Assert.Equal((request.Id, request.Type!.Id, request.Number!.ToString()), (reloaded.Request!.Id, reloaded.Request.Type.Id, reloaded.Request.Number.ToString()));
        Assert.Equal([(DocumentRelationType.RequestAnswer, request.Id), (DocumentRelationType.DocumentAddendum, addendum.Id)],
            reloaded.Relations.Select(x => (x.Type, x.Source.Id)));
    }
}
