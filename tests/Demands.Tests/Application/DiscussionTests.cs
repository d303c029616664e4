/*
 * Drives a document's discussion end to end through a ServicesHost. Each test first builds a memo
 * with SentDemand, then sends messages as a signed-in login through Send. It checks the outcome in
 * one of three ways: reading back as another login, loading the stored model, or running view
 * commands and document queries. SignIn sets the acting user on the host, or on a given
 * operation's provider, so every helper call acts as whoever signed in last. ReadBack and Stored
 * each open an operation of their own, so the read runs in a scope apart from the one that sent.
 */
using System.Text;
using Demands.Application.Public.Api;
using Demands.Application.View;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.DTO.Discussion;
using Demands.Infrastructure;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

/// <summary>
/// A document's discussion as the host drives it: messages sent through the public API, edited and
/// deleted through UserViewService, their attachments downloaded and their counters shown through
/// DocumentRequestViewService. The people are those of example/orgstructure.json: смирнов writes to
/// петрова through his chief кузнецова; сидоров and петрова work in the accounts department.
/// </summary>
[Collection("Service locator")]
public class DiscussionTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance for every test, so each test gets its own host, and
    /// Dispose below tears it down.
    /// </summary>
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// Resolves a login through DomainLoginEmployeeMap; the tests only pass logins present in the
    /// example organisation.
    /// </summary>
    private Employee Employee(string login) => _host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap[login];

    /// <summary>
    /// With no provider the sign-in applies to the host itself; ReadBack passes its operation's
    /// provider so the user is set inside that operation.
    /// </summary>
    private User SignIn(string login, IServiceProvider? operation = null) => _host.SignIn(login, operation);

    /// <summary>
    /// A memo of смирнов to петрова, sent to approvement.
    /// </summary>
    private async Task<Document> SentDemand()
    {
        var documents = _host.Get<IDocumentService>();
        // The author is a personal profile on smirnov's main appointment; the same profile later
        // asks for the send blank.
        var author = Profile.CreatePersonal(Employee("smirnov").MainAppointment);
        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        // A fresh id per call, so every test works on a document of its own.
        var document = await documents.CreateNewDocument(type, author, Guid.NewGuid());
        // The create action is expected to yield exactly one blank for this type and author;
        // Single throws otherwise.
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        // Only petrova is listed as receiver, with Order 1.
        create.Receivers = [new DocumentApprover { Appointment = Employee("petrova").MainAppointment, Order = 1 }];
        await documents.ExecuteCommand(create);
        // Re-read after the create so the send blank is built from the stored document rather than
        // the instance created before it.
        document = await documents.GetDocument(document.Id);
        // Exactly one send-to-approvement blank is expected for the author at this stage.
        await documents.ExecuteCommand(documents.GetCommandsBlanksFor<SendToApprovementDocumentCommand>(document, author).Single());
        return await documents.GetDocument(document.Id);
    }

    private Task<DiscussionMessageApiDTO> Send(Document document, string login, string text, params DiscussionMessageReceiverApiDTO[] receivers)
    {
        // The sender is signed in on the host first, so the API call runs as that login.
        SignIn(login);
        // With no receivers the list is empty; the visibility test shows such a message is seen by
        // every participant.
        return _host.Get<IDiscussionApiService>().Send(new SendDiscussionMessageApiDTO { DocumentId = document.Id, Text = text, Receivers = receivers.ToList() });
    }

    /// <summary>
    /// Only EmployeeId is set; OrgUnitId is left at its default.
    /// </summary>
    private DiscussionMessageReceiverApiDTO To(string login) => new() { Type = DiscussionMessageReceiverType.Employee, EmployeeId = Employee(login).Id };

    /// <summary>
    /// The messages the person sees, read through the API in an operation of its own.
    /// </summary>
    private async Task<List<DiscussionMessageApiDTO>> ReadBack(Document document, string login)
    {
        // The operation is disposed when the method returns, after Search's result has been
        // awaited.
        using var operation = DemandsModule.BeginOperation(_host.Get<IServiceProvider>(), WellKnownApplication.Demands);
        // Signing in against the operation's provider makes the search run as this login inside
        // that scope only.
        SignIn(login, operation.ServiceProvider);
        return await operation.ServiceProvider.GetRequiredService<IDiscussionApiService>().Search(new DiscussionSearchOptionsApiDTO { DocumentId = document.Id });
    }

    /// <summary>
    /// Keeps the order Search returns, which the visibility assertions compare as ordered lists.
    /// </summary>
    private async Task<List<string>> Seen(Document document, string login) => (await ReadBack(document, login)).Select(x => x.Text).ToList();

    /// <summary>
    /// The stored message as the model reads it, in an operation of its own.
    /// </summary>
    private static async Task<DiscussionMessage> Stored(Guid id, IServiceProvider provider)
    {
        // No variable is needed; DiscussionStorage.Get is awaited inside the block so the
        // operation is still open while it runs.
        using (DemandsModule.BeginOperation(provider, WellKnownApplication.Demands))
        {
            return await DiscussionStorage.Get(id);
        }
    }

    private Task<object> Command(Demands.Application.View.DTO.Command.CommandViewDTO command, User user)
    {
        // Stamps the given user's profile on the command before UserViewService runs it.
        command.ProfileId = user.ProfileId;
        return _host.Get<UserViewService>().ExecuteCommand(command, CancellationToken.None);
    }

    private Task<object> Query(DocumentQueryViewDTO query, Document document, User user)
    {
        (query.DocumentId, query.DocumentTypeId, query.ProfileId) = (document.Id, document.Type!.Id, user.ProfileId);
        // The tuple assignment above fills the document id, type id and profile id; Type is
        // dereferenced with !, so a typeless document would throw.
        return _host.Get<DocumentRequestViewService>().ExecuteAsync(query, CancellationToken.None);
    }

    private async Task<AttachmentViewDTO> Upload(string text)
    {
        // The file name is fixed, and the edit test checks it on the stored attachment; the
        // content is the UTF-8 bytes of the text, which the download test reads back as a string.
        var uploaded = await _host.Get<IAttachmentService>().Upload("акт.txt", new MemoryStream(Encoding.UTF8.GetBytes(text)));
        // Only the uploaded id is passed on; the edit command refers to the attachment by it.
        return new AttachmentViewDTO { Id = uploaded.Id };
    }

    [Fact]
    public async Task A_message_sent_through_the_api_is_read_back_by_its_receiver_in_a_new_operation()
    {
        var document = await SentDemand();

        var sent = await Send(document, "smirnov", "Прошу уточнить период", To("kuznetsova"));

        // Assert.Single: kuznetsova sees exactly this one message.
        var read = Assert.Single(await ReadBack(document, "kuznetsova"));
        // Compared as tuples, so one assertion covers id, text, sender and the single receiver.
        Assert.Equal((sent.Id, "Прошу уточнить период", sent.SenderProfileId, DiscussionMessageReceiverType.Employee, Employee("kuznetsova").Id),
            (read.Id, read.Text, read.SenderProfileId, read.Receivers.Single().Type, read.Receivers.Single().EmployeeId));
    }

    [Fact]
    public async Task A_quoting_message_is_stored_with_its_quote()
    {
        var document = await SentDemand();
        var first = await Send(document, "smirnov", "Прошу уточнить период", To("kuznetsova"));

        SignIn("kuznetsova");
        // Called directly because the Send helper has no way to set QuoteId.
        var answer = await _host.Get<IDiscussionApiService>().Send(new SendDiscussionMessageApiDTO { DocumentId = document.Id, Text = "Ноябрь", Receivers = [To("smirnov")], QuoteId = first.Id });

        var stored = await Stored(answer.Id, _host.Get<IServiceProvider>());
        // The stored message's Quote carries the quoted message's id and its text.
        Assert.Equal(("Ноябрь", first.Id, "Прошу уточнить период"), (stored.Text, stored.Quote!.Id, stored.Quote.Text));
    }

    [Fact]
    public async Task A_message_is_seen_by_its_sender_and_receivers_only()
    {
        var document = await SentDemand();
        await Send(document, "smirnov", "Кузнецовой", To("kuznetsova"));
        // Myself makes the message visible to the sender alone.
        await Send(document, "smirnov", "Себе", new DiscussionMessageReceiverApiDTO { Type = DiscussionMessageReceiverType.Myself });
        // Addressed to the org unit of petrova's main appointment: petrova sees it and kuznetsova
        // does not.
        await Send(document, "smirnov", "Бухгалтерии", new DiscussionMessageReceiverApiDTO { Type = DiscussionMessageReceiverType.OrgUnit, OrgUnitId = Employee("petrova").MainAppointment.OrgUnit!.Id });
        // No receivers: all three logins below see this one.
        await Send(document, "kuznetsova", "Всем");

        // smirnov sees his three messages plus kuznetsova's unaddressed one, in sending order.
        Assert.Equal(["Кузнецовой", "Себе", "Бухгалтерии", "Всем"], await Seen(document, "smirnov"));
        Assert.Equal(["Кузнецовой", "Всем"], await Seen(document, "kuznetsova"));
        Assert.Equal(["Бухгалтерии", "Всем"], await Seen(document, "petrova"));
        // A whitespace-only text is refused with ValidationException.
        await Assert.ThrowsAsync<ValidationException>(() => Send(document, "smirnov", " "));
    }

    [Fact]
    public async Task Only_the_sender_edits_or_deletes_a_message_and_a_deleted_one_no_more()
    {
        var document = await SentDemand();
        var sent = await Send(document, "smirnov", "Прошу уточнить период", To("kuznetsova"));
        var kuznetsova = SignIn("kuznetsova");

        // kuznetsova, though a receiver, is refused both edit and delete.
        await Assert.ThrowsAsync<ValidationException>(() => Command(new EditDiscussionMessageCommandViewDTO { MessageId = sent.Id, Text = "Ноябрь" }, kuznetsova));
        await Assert.ThrowsAsync<ValidationException>(() => Command(new DeleteDiscussionMessageCommandViewDTO { MessageId = sent.Id }, kuznetsova));
        // Even the sender is refused an empty text.
        await Assert.ThrowsAsync<ValidationException>(() => Command(new EditDiscussionMessageCommandViewDTO { MessageId = sent.Id, Text = "" }, SignIn("smirnov")));

        await Command(new DeleteDiscussionMessageCommandViewDTO { MessageId = sent.Id }, SignIn("smirnov"));

        // Once deleted, the message can be neither edited nor deleted again, even by its sender.
        await Assert.ThrowsAsync<ValidationException>(() => Command(new EditDiscussionMessageCommandViewDTO { MessageId = sent.Id, Text = "Ноябрь" }, SignIn("smirnov")));
        await Assert.ThrowsAsync<ValidationException>(() => Command(new DeleteDiscussionMessageCommandViewDTO { MessageId = sent.Id }, SignIn("smirnov")));
    }

    [Fact]
    public async Task The_sender_edits_his_message_with_an_attachment_and_deletes_it()
    {
        var document = await SentDemand();
        var sent = await Send(document, "smirnov", "Прошу уточнить период", To("kuznetsova"));
        var smirnov = SignIn("smirnov");

        // One command replaces the text and attaches the uploaded file.
        await Command(new EditDiscussionMessageCommandViewDTO { MessageId = sent.Id, Text = "Акт во вложении", Attachments = [await Upload("Акт сверки")] }, smirnov);

        Assert.Equal(["Акт во вложении"], await Seen(document, "kuznetsova"));
        var message = await Stored(sent.Id, _host.Get<IServiceProvider>());
        // The attachment keeps the uploaded file name, and the edit sets UpdateTime.
        Assert.Equal(("акт.txt", true), (message.Attachments.Single().FileName, message.UpdateTime != null));

        await Command(new DeleteDiscussionMessageCommandViewDTO { MessageId = sent.Id }, SignIn("smirnov"));

        // The deleted message drops out of the receiver's list.
        Assert.Empty(await Seen(document, "kuznetsova"));
        // The stored record still loads, with DeleteTime set.
        Assert.NotNull((await Stored(sent.Id, _host.Get<IServiceProvider>())).DeleteTime);
    }

    [Fact]
    public async Task A_receiver_downloads_the_attachment_of_a_message()
    {
        var document = await SentDemand();
        var sent = await Send(document, "smirnov", "Прошу уточнить период", To("kuznetsova"));
        await Command(new EditDiscussionMessageCommandViewDTO { MessageId = sent.Id, Text = "Акт во вложении", Attachments = [await Upload("Акт сверки")] }, SignIn("smirnov"));
        // The download query addresses the attachment by message id and attachment id, so the id
        // is taken from the stored message.
        var attachmentId = (await Stored(sent.Id, _host.Get<IServiceProvider>())).Attachments.Single().Id;

        // kuznetsova is a receiver of the message, so she gets the file.
        var file = Assert.IsType<AttachmentFile>(await Query(new DownloadDiscussionAttachmentQueryViewDTO { DiscussionMessageId = sent.Id, AttachmentId = attachmentId, DownloadMode = WellKnownDownloadMode.Default }, document, SignIn("kuznetsova")));

        Assert.Equal("Акт сверки", await new StreamReader(file.FileStream).ReadToEndAsync());
        // petrova is not a receiver of this message and gets EntityNotFoundException.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Query(new DownloadDiscussionAttachmentQueryViewDTO { DiscussionMessageId = sent.Id, AttachmentId = attachmentId, DownloadMode = WellKnownDownloadMode.Default }, document, SignIn("petrova")));
    }

    [Fact]
    public async Task The_details_count_the_messages_the_profile_sees_those_unread_and_their_attachments()
    {
        var document = await SentDemand();
        var sent = await Send(document, "smirnov", "Прошу уточнить период", To("kuznetsova"));
        // A Myself message, which only smirnov counts.
        await Send(document, "smirnov", "Черновик ответа", new DiscussionMessageReceiverApiDTO { Type = DiscussionMessageReceiverType.Myself });
        await Command(new EditDiscussionMessageCommandViewDTO { MessageId = sent.Id, Text = "Акт во вложении", Attachments = [await Upload("Акт сверки")] }, SignIn("smirnov"));

        var kuznetsova = (DocumentDetailsViewDTO)await Query(new GetDetailsDocumentQueryViewDTO(), document, SignIn("kuznetsova"));
        var smirnov = (DocumentDetailsViewDTO)await Query(new GetDetailsDocumentQueryViewDTO(), document, SignIn("smirnov"));

        // kuznetsova: the one message addressed to her, still unread, with its single attachment,
        // and she may send messages.
        Assert.Equal((1, 1, 1, true), (kuznetsova.DiscussionMessagesCount, kuznetsova.UnreadDiscussionMessagesCount, kuznetsova.DiscussionMessagesAttachmentsCount, kuznetsova.CanSendDiscussionMessage));
        // smirnov: both his messages, none unread because he sent them, and the one attachment.
        Assert.Equal((2, 0, 1), (smirnov.DiscussionMessagesCount, smirnov.UnreadDiscussionMessagesCount, smirnov.DiscussionMessagesAttachmentsCount));
    }
}
