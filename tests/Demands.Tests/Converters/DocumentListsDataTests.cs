/*
 * Checks that the lists hanging off a demand survive a save and a read in a fresh operation. These
 * are its request and relations, empowerment slots, scratch lists with signatures, diff snapshots,
 * command drafts and discussion details. Created stores an unsent demand. StoredAndReadBack
 * applies a change inside ExecuteTransaction and then re-reads the document under a new
 * DemandsModule operation, so every assertion sees what the data converters wrote and read back.
 * ScratchListOf and SignatureOf build objects with fixed times so that values compare exactly. The
 * discussion check writes data DTOs straight into ChangeStorage and reads them back through
 * GetDetails.
 */
using Demands.Application.Requests;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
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
    /// <summary>
    /// Appointment ids for the receiver, the chief and the author used throughout.
    /// </summary>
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
        // The creation blank is the single one the create action gives the author. The document is
        // re-read at the end so callers get the stored state.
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
        // Only document.Id is used from the argument: the change is applied to a copy read inside
        // the transaction and returned from it. The result is then read in a fresh operation, so
        // it comes from storage rather than from the first operation's objects.
        await Documents.ExecuteTransaction(document.Id, async () =>
        {
            var changed = await Documents.GetDocument(document.Id);
            change(changed);
            return changed;
        });

        // Returning inside the using block awaits GetDocument before the operation is disposed.
        using (DemandsModule.BeginOperation(_host.Get<IServiceProvider>(), WellKnownApplication.Demands))
        {
            return await Service<IDocumentService>.GetInstance().GetDocument(document.Id);
        }
    }

    [Fact]
    public async Task The_request_and_the_other_relations_are_read_back_with_their_source_documents()
    {
        // Three separate stored memos: one becomes the request, one the addendum source, and the
        // third is the one changed.
        var request = await Created("Запрос о сверке");
        var addendum = await Created("Приложение к запросу");
        var answer = await Created("Ответ на запрос");

        var reloaded = await StoredAndReadBack(answer, x =>
        {
            x.Request = request.ToInfo();
            x.Relations.Add(new DocumentRelationInfo { Id = Guid.NewGuid(), Type = DocumentRelationType.DocumentAddendum, Source = addendum.ToInfo() });
        });

        Assert.Equal((request.Id, request.Type!.Id, request.Number!.ToString()), (reloaded.Request!.Id, reloaded.Request.Type.Id, reloaded.Request.Number.ToString()));
        // Setting Request must also produce a RequestAnswer relation, listed before the addendum
        // added by hand. The expected list is therefore (RequestAnswer, request id) followed by
        // (DocumentAddendum, addendum id).
        Assert.Equal([(DocumentRelationType.RequestAnswer, request.Id), (DocumentRelationType.DocumentAddendum, addendum.Id)],
            reloaded.Relations.Select(x => (x.Type, x.Source.Id)));
    }

    /// <summary>
    /// A fixed create time and a single attachment scratch let reloaded values be compared exactly.
    /// </summary>
    private ScratchList ScratchListOf(Guid appointmentId, string fileName) => new()
    {
        Id = Guid.NewGuid(), Author = Personal(appointmentId).RealEmployee, CreateTime = new DateTime(2025, 11, 3, 10, 0, 0),
        Scratches = [new Scratch { Id = Guid.NewGuid(), Target = ScratchTarget.Attachment, Attachment = new Attachment { Id = Guid.NewGuid(), FileName = fileName, Hash = [1, 2], FileSize = 2 } }]
    };

    /// <summary>
    /// A signature naming a given scratch list, used to check that the list is shared rather than
    /// duplicated after reading.
    /// </summary>
    private Signature SignatureOf(Guid appointmentId, ScratchList scratchList) =>
        new() { Id = Guid.NewGuid(), Time = new DateTime(2025, 11, 3, 11, 0, 0), SignerProfile = Personal(appointmentId), ScratchList = scratchList };

    [Fact]
    public async Task A_coordination_slot_is_read_back_with_its_sender_delegated_commands_and_scratch_list()
    {
        var document = await Created("О сверке расчётов");
        var scratchList = ScratchListOf(Kuznetsova, "замечания.docx");
        // The slot and its signature refer to the same scratch list instance.
        var slot = new EmpowermentSlot
        {
            Id = Guid.NewGuid(), Owner = Personal(Kuznetsova).Appointment, Sender = Personal(Smirnov).Appointment, Purpose = "Согласовать сверку",
            DelegatedCommandsTypes = [typeof(AcceptDocumentCommand), typeof(RejectDocumentCommand)], ScratchList = scratchList,
            Signature = SignatureOf(Kuznetsova, scratchList)
        };

        // Assert.Single requires the added slot to be the only empowerment slot after the read,
        // and returns it.
        var reloaded = Assert.Single((await StoredAndReadBack(document, x => x.Empowerment.Add(slot))).Empowerment);

        // Owner and sender come back as appointments matched by their ids.
        Assert.Equal((slot.Id, Kuznetsova, Smirnov, slot.Purpose), (reloaded.Id, reloaded.Owner!.Id, reloaded.Sender.Id, reloaded.Purpose));
        Assert.Equal(slot.DelegatedCommandsTypes, reloaded.DelegatedCommandsTypes);
        Assert.Equal(document.Id, reloaded.Document.Id);
        Assert.Equal((scratchList.Id, scratchList.Author.Id, "замечания.docx"), (reloaded.ScratchList.Id, reloaded.ScratchList.Author.Id, reloaded.ScratchList.Scratches.Single().Attachment.FileName));
        // One scratch list stored for both must be read back as one object.
        Assert.Same(reloaded.ScratchList, reloaded.Signature!.ScratchList);
    }

    [Fact]
    public async Task The_scratch_lists_are_read_back_with_their_scratches_and_the_signatures_that_name_them()
    {
        var document = await Created("О сверке расчётов");
        var published = ScratchListOf(Kuznetsova, "правки.docx");
        // Only the first list is published. After the read it must have IsPublished true with its
        // time, while the other has false and a null time.
        published.IsPublished = true;
        published.PublishTime = new DateTime(2025, 11, 3, 12, 0, 0);
        var own = ScratchListOf(Petrova, "черновик.docx");
        // Taken before the change so the signed slot can be found after the read. The signature is
        // put on the first approvement slot of the freshly created document.
        var slotId = document.Approvement.First().Id;

        var reloaded = await StoredAndReadBack(document, x =>
        {
            x.Scratches.AddRange([published, own]);
            x.Approvement.First().Signature = SignatureOf(Kuznetsova, published);
        });

        Assert.Equal([(published.Id, published.Author.Id, true, published.PublishTime), (own.Id, own.Author.Id, false, (DateTime?)null)],
            reloaded.Scratches.Select(x => (x.Id, x.Author.Id, x.IsPublished, x.PublishTime)));
        var scratch = reloaded.Scratches[0].Scratches.Single();
        Assert.Equal((published.Scratches[0].Id, ScratchTarget.Attachment, "правки.docx"), (scratch.Id, scratch.Target, scratch.Attachment.FileName));
        // The slot's signature must point at the document's own published list, the same object,
        // rather than at a separate copy.
        Assert.Same(reloaded.Scratches[0], reloaded.Approvement.Single(x => x.Id == slotId).Signature!.ScratchList);
    }

    [Fact]
    public async Task The_diff_snapshots_and_the_command_drafts_are_read_back()
    {
        var document = await Created("О сверке расчётов");
        var snapshot = new DocumentDiffSnapshot
        {
            Id = Guid.NewGuid(), Text = "Прежний текст", Time = new DateTime(2025, 11, 3, 9, 0, 0), Deadline = new DateTime(2025, 11, 30), Version = 2,
            HolderIds = [Personal(Petrova).RealEmployee.Id], Attachments = [new Attachment { Id = Guid.NewGuid(), FileName = "акт.pdf", Hash = [3], FileSize = 1 }]
        };
        await StoredAndReadBack(document, x => x.DiffSnapshots.Add(snapshot));
        // The edit draft is saved through the draft service outside any document transaction. The
        // no-op change below only serves to read the document in a new operation.
        var draft = Documents.GetCommandsBlanksFor<EditDocumentCommand>(await Documents.GetDocument(document.Id), Personal(Smirnov)).Single();
        draft.Title = "О сверке расчётов за ноябрь";
        await _host.Get<IDocumentCommandDraftService>().SaveDraft(draft);

        var reloaded = await StoredAndReadBack(document, _ => { });

        var reloadedSnapshot = Assert.Single(reloaded.DiffSnapshots);
        Assert.Equal((snapshot.Id, snapshot.Text, snapshot.Time, snapshot.Deadline, snapshot.Version), (reloadedSnapshot.Id, reloadedSnapshot.Text, reloadedSnapshot.Time, reloadedSnapshot.Deadline, reloadedSnapshot.Version));
        Assert.Equal(snapshot.HolderIds, reloadedSnapshot.HolderIds);
        Assert.Equal("акт.pdf", reloadedSnapshot.Attachments.Single().FileName);
        var reloadedDraft = Assert.IsType<EditDocumentCommand>(Assert.Single(reloaded.CommandDrafts));
        Assert.Equal((draft.Id, "О сверке расчётов за ноябрь", Smirnov), (reloadedDraft.Id, reloadedDraft.Title, reloadedDraft.Profile.Appointment.Id));
        // The draft is attached to the reloaded document itself.
        Assert.Same(reloaded, reloadedDraft.Document);
        // GetCommandDrafts returns that draft when asked for the edit drafts of the author's
        // profile.
        Assert.Equal([reloadedDraft], reloaded.GetCommandDrafts<EditDocumentCommand>(Personal(Smirnov)));
    }

    [Fact]
    public async Task The_details_are_read_back_with_the_discussion_its_receivers_and_readers()
    {
        var document = await Created("О сверке расчётов");
        var sender = Personal(Smirnov);
        var petrova = Personal(Petrova);
        var root = _host.Get<IOrgUnitService>().GetRoot();
        // Built as a data DTO with three kinds of receiver: an employee and an org unit addressed
        // by ReceiverId, and All with no id.
        var message = new DiscussionMessageDataDTO
        {
            Id = Guid.NewGuid(), DocumentId = document.Id, Text = "Прошу уточнить период", CreateTime = DateTime.UtcNow,
            SenderProfileType = sender.Type, SenderProfileRealEmployeeId = sender.RealEmployee.Id, SenderProfileAppointmentId = sender.Appointment.Id,
            Receivers =
            [
                new() { Id = Guid.NewGuid(), Type = DiscussionMessageReceiverType.Employee, ReceiverId = petrova.RealEmployee.Id },
                new() { Id = Guid.NewGuid(), Type = DiscussionMessageReceiverType.OrgUnit, ReceiverId = root.Id },
                new() { Id = Guid.NewGuid(), Type = DiscussionMessageReceiverType.All }
            ],
            Attachments = [new AttachmentDataDTO { Id = Guid.NewGuid(), FileName = "период.xlsx" }]
        };
        var readout = new DiscussionMessageReadoutDataDTO
        {
            Id = Guid.NewGuid(), MessageId = message.Id, ReadDate = DateTime.UtcNow,
            ReaderProfileType = petrova.Type, ReaderProfileRealEmployeeId = petrova.RealEmployee.Id, ReaderProfileAppointmentId = petrova.Appointment.Id
        };
        // Written straight to ChangeStorage, outside the document service. SaveChanges commits
        // both records before the details are read.
        ChangeStorage.Create(message);
        ChangeStorage.Create(readout);
        await ChangeStorage.SaveChanges();

        DocumentDetails details;
        using (DemandsModule.BeginOperation(_host.Get<IServiceProvider>(), WellKnownApplication.Demands))
        {
            details = (await Service<IDocumentService>.GetInstance().GetDetails(document.Id))!;
        }

        var info = Assert.Single(details.Discussion);
        // AttachmentsCount is 1 for the one attachment DTO, and the sender profile is rebuilt with
        // its appointment.
        Assert.Equal((message.Id, sender.Appointment.Id, 1), (info.Id, info.SenderProfile!.Appointment.Id, info.AttachmentsCount));
        // Each receiver resolves to an org unit or an employee by id. The All receiver has
        // neither, so its pair carries null.
        Assert.Equal([(DiscussionMessageReceiverType.Employee, petrova.RealEmployee.Id), (DiscussionMessageReceiverType.OrgUnit, root.Id), (DiscussionMessageReceiverType.All, (Guid?)null)],
            info.Receivers.Select(x => (x.Type, x.OrgUnit?.Id ?? x.Employee?.Id)));
        // The first receiver is skipped: only the org unit's name, taken from the unit, and the
        // fixed name of the All receiver are checked.
        Assert.Equal([root.Name, "Всем"], info.Receivers.Skip(1).Select(x => x.Name));
        // The readout makes the receiving employee the only reader.
        Assert.Equal(petrova.RealEmployee.Id, info.ReadersEmployees.Single().Id);
    }
}
