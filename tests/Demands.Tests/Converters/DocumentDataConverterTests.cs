/*
 * Drives a demand through creation, sending and acceptance on a ServicesHost, then reads it in a
 * second operation and compares the reloaded objects with the ones the engine returned. What gets
 * checked is therefore what the data converters stored. Execute runs the first blank of a command
 * for a profile and re-reads the document, SentAndAcceptedByOneApprover chains those steps, and
 * ReloadInNewOperation opens the fresh operation. The second check round-trips DocumentDetails
 * through the Data-mark converter alone, without storage.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Infrastructure;
using Demands.Services;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;

namespace Demands.Tests.Converters;

/// <summary>
/// A memo driven through the engine and stored by the data converters of the composition root, then
/// read back from the storage in a new operation: what the new operation sees is what was stored.
/// </summary>
[Collection("Service locator")]
public class DocumentDataConverterTests : IDisposable
{
    /// <summary>
    /// Appointment ids of the receiver, the accepting chief and the author; the host's data must
    /// contain them for Personal to find them.
    /// </summary>
    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    private static readonly Guid Smirnov = new("40000000-0000-0000-0000-000000000006");

    /// <summary>
    /// xUnit builds a new instance per test, so each test has its own host, released by Dispose.
    /// </summary>
    private readonly ServicesHost _host = new();

    private IDocumentService Documents => _host.Get<IDocumentService>();

    public void Dispose() => _host.Dispose();

    private Profile Personal(Guid appointmentId) => Profile.CreatePersonal(_host.Get<IAppointmentService>().Get(appointmentId));

    /// <summary>
    /// First throws when the profile has no blank for TCommand, which is how a command not allowed
    /// to that profile shows up here. The document is re-read because ExecuteCommand's result is
    /// not used.
    /// </summary>
    private async Task<Document> Execute<TCommand>(Document document, Guid appointmentId) where TCommand : IDocumentCommand
    {
        await Documents.ExecuteCommand(Documents.GetCommandsBlanksFor<TCommand>(document, Personal(appointmentId)).First());
        return await Documents.GetDocument(document.Id);
    }

    /// <summary>
    /// Смирнов's memo to Петрова, sent and accepted by his chief Кузнецова.
    /// </summary>
    private async Task<Document> SentAndAcceptedByOneApprover()
    {
        // The create action must give exactly one blank for the author, or Single throws.
        var author = Personal(Smirnov);
        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var document = await Documents.CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        create.Receivers = [new DocumentApprover { Appointment = Personal(Petrova).Appointment, Order = 1 }];
        await Documents.ExecuteCommand(create);

        // Read again after creation so that sending works on the stored state.
        document = await Execute<SendToApprovementDocumentCommand>(await Documents.GetDocument(document.Id), Smirnov);
        return await Execute<AcceptDocumentCommand>(document, Kuznetsova);
    }

    private static async Task<Document> ReloadInNewOperation(Guid documentId, IServiceProvider provider)
    {
        // The return happens only after GetDocument has completed, so the operation is disposed
        // once the read is done.
        using (DemandsModule.BeginOperation(provider, WellKnownApplication.Demands))
        {
            return await Service<IDocumentService>.GetInstance().GetDocument(documentId);
        }
    }

    [Fact]
    public async Task A_sent_and_accepted_demand_is_read_back_in_a_new_operation_with_its_slots_signature_and_history()
    {
        var document = await SentAndAcceptedByOneApprover();

        var reloaded = await ReloadInNewOperation(document.Id, _host.Get<IServiceProvider>());

        // A distinct instance shows the document was rebuilt from storage rather than handed back
        // from the first operation.
        Assert.NotSame(document, reloaded);
        Assert.Equal((document.State, document.Number!.ToString(), document.Title), (reloaded.State, reloaded.Number!.ToString(), reloaded.Title));
        Assert.Equal(document.Approvement.Select(x => (x.Id, x.Owner!.Id, x.Order, x.ApprovementState, x.Purpose)),
            reloaded.Approvement.Select(x => (x.Id, x.Owner!.Id, x.Order, x.ApprovementState, x.Purpose)));
        // Each reloaded slot must point back to the reloaded document, not to the original one.
        Assert.All(reloaded.Approvement, x => Assert.Same(reloaded, x.Document));

        var signature = document.Approvement.Single(x => x.Owner!.Id == Kuznetsova).Signature!;
        var reloadedSignature = reloaded.Approvement.Single(x => x.Owner!.Id == Kuznetsova).Signature!;
        Assert.Equal((signature.Id, signature.Time, signature.SignerProfile.Id), (reloadedSignature.Id, reloadedSignature.Time, reloadedSignature.SignerProfile.Id));
        // Only the accepting chief's slot is signed; the receiver's slot has no signature yet.
        Assert.Null(reloaded.Approvement.Single(x => x.Owner!.Id == Petrova).Signature);

        Assert.Equal(document.History.Select(x => (x.Id, x.Command.GetType(), x.Profile.Id, x.Date)),
            reloaded.History.Select(x => (x.Id, x.Command.GetType(), x.Profile.Id, x.Date)));
        // The last command and its history item must be linked both ways after the read.
        Assert.Same(reloaded.History.Last(), ((DocumentCommand)reloaded.History.Last().Command).HistoryItem);
    }

    [Fact]
    public async Task A_documents_details_are_read_back_with_their_document_tags_and_settings()
    {
        var document = await SentAndAcceptedByOneApprover();
        var petrova = Personal(Petrova);
        var details = new DocumentDetails(document)
        {
            Tags = [new Tag { Id = Guid.NewGuid(), Text = "Сверка", HolderId = petrova.RealEmployee.Id, DocumentId = document.Id }],
            AccessHistory = [new DocumentAccessHistoryItem { Id = Guid.NewGuid(), Profile = petrova, Time = DateTime.UtcNow }],
            NotificationSettings = [new DocumentNotificationSettings { Id = Guid.NewGuid(), DocumentId = document.Id, Employee = petrova.RealEmployee }],
        };
        // Picks the one Data-mark converter for DocumentDetails out of all registered
        // IDTOConverter services; Single fails on none or several.
        var converter = _host.Get<IEnumerable<IDTOConverter>>().Single(x => x.Mark == DTOConverterMark.Data && x.Type == typeof(DocumentDetails));

        // A round trip through the data DTO without storage. The cast requires ConvertFromDTO to
        // give back a DocumentDetails.
        var reloaded = (DocumentDetails)converter.ConvertFromDTO(converter.ConvertToDTO(details));

        Assert.Equal((details.Id, document.Number!.ToString(), document.Title), (reloaded.Id, reloaded.Document!.Number!.ToString(), reloaded.Document.Title));
        Assert.Equal("Сверка", reloaded.Tags.Single().Text);
        // The access-history profile must come back with its appointment, matched by id.
        Assert.Equal(petrova.Appointment.Id, reloaded.AccessHistory.Single().Profile.Appointment.Id);
        Assert.Equal(petrova.RealEmployee.Id, reloaded.NotificationSettings.Single().Employee.Id);
    }
}
