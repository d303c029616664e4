/*
 * Exercises two groups of requests against a demand built by SentDemand and moved on by
 * Execute<TCommand>. UserViewService carries declension proposals and corrections, tags, token
 * search and discussion edits; DocumentRequestViewService carries the document queries. Each
 * document step takes the first blank the service offers the login's personal profile, optionally
 * fills it, executes it and reloads the document, so the next step sees stored state. Requests go
 * out under the profile of a user signed in with one role, which is how admin-only declension
 * changes and per-author tags are checked. Search assertions wait through ServicesHost.Indexed,
 * since tokens and counts appear only once indexing has caught up.
 */
using Demands.Application.View;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Declensions;
using Demands.Application.View.DTO.Command.Discussion;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Command.Tags;
using Demands.Application.View.DTO.Diff;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Search;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;

namespace Demands.Tests.Application;

/// <summary>
/// The declension requests through UserViewService and the document queries that had no handler
/// (history, diff, answer blank, embedded view, detached signatures) through
/// DocumentRequestViewService, as the composition root joins them. The people are those of
/// example/orgstructure.json: смирнов writes to петрова through his chief кузнецова.
/// </summary>
[Collection("Service locator")]
public class DocumentQueryRequestTests : IDisposable
{
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// Resolved from the host on every access rather than kept in a field.
    /// </summary>
    private IDocumentService Documents => _host.Get<IDocumentService>();

    private Employee Employee(string login) => _host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap[login];

    private Profile Personal(string login) => Profile.CreatePersonal(Employee(login).MainAppointment);

    /// <summary>
    /// Signs in with a single role; User serves everything except declension changes, which need
    /// Admin.
    /// </summary>
    private User SignIn(string login, string role = "User") => _host.SignIn(login, roles: [role]);

    private async Task<Document> Execute<TCommand>(Document document, string login, Action<TCommand>? fill = null)
        where TCommand : IDocumentCommand
    {
        // First rather than Single: several blanks may be offered, and the first is taken.
        var command = Documents.GetCommandsBlanksFor<TCommand>(document, Personal(login)).First();
        // A null fill leaves the blank as offered.
        fill?.Invoke(command);
        await Documents.ExecuteCommand(command);
        // Reloaded so the caller gets the document as stored after the command.
        return await Documents.GetDocument(document.Id);
    }

    /// <summary>
    /// A memo of смирнов to петрова (and to иванов when asked), sent to approvement.
    /// </summary>
    private async Task<Document> SentDemand(params string[] receivers)
    {
        var author = Personal("smirnov");
        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var document = await Documents.CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        // petrova always comes first and any extra logins follow, all with Order 1.
        create.Receivers = new[] { "petrova" }.Concat(receivers).Select(x => new DocumentApprover { Appointment = Employee(x).MainAppointment, Order = 1 }).ToList();
        await Documents.ExecuteCommand(create);
        // The send blank is built from the reloaded document, for the author.
        return await Execute<SendToApprovementDocumentCommand>(await Documents.GetDocument(document.Id), "smirnov");
    }

    /// <summary>
    /// The new() constraint lets the query be created here and filled with the document id, type id
    /// and the user's profile.
    /// </summary>
    private Task<object> Execute<TQuery>(Document document, User user) where TQuery : DocumentQueryViewDTO, new() =>
        _host.Get<DocumentRequestViewService>().ExecuteAsync(new TQuery { DocumentId = document.Id, DocumentTypeId = document.Type!.Id, ProfileId = user.ProfileId }, CancellationToken.None);

    private Task<object> Query(QueryViewDTO query, User user)
    {
        query.ProfileId = user.ProfileId;
        // Queries go through UserViewService with the user's profile stamped on them.
        return _host.Get<UserViewService>().ExecuteQuery(query, CancellationToken.None);
    }

    private Task<object> Command(Demands.Application.View.DTO.Command.CommandViewDTO command, User user)
    {
        command.ProfileId = user.ProfileId;
        return _host.Get<UserViewService>().ExecuteCommand(command, CancellationToken.None);
    }

    [Fact]
    public async Task A_last_name_is_proposed_in_every_case()
    {
        var user = SignIn("petrova");

        // The text arrives with surrounding spaces; Nominative comes back as "Иванов", trimmed.
        var proposal = Assert.IsType<DeclensionCorrectionViewDTO>(await Query(new GetDeclensionProposalQueryViewDTO { TextType = TextType.MaleLastName, Text = " Иванов " }, user));

        // A proposal with no saved correction behind it has Guid.Empty as its id.
        Assert.Equal(
            (Guid.Empty, TextType.MaleLastName, "Иванов", "Иванова", "Иванову", "Иванова", "Ивановым", "Иванове"),
            (proposal.Id, proposal.TextType, proposal.Nominative, proposal.Genitive, proposal.Dative, proposal.Accusative, proposal.Instrumental, proposal.Prepositional));
    }

    [Fact]
    public async Task A_saved_correction_is_listed_and_proposed_until_it_is_removed()
    {
        var admin = SignIn("ivanov", "Admin");
        // Genitive has a trailing space; the Get below returns it trimmed.
        var correction = new DeclensionCorrectionViewDTO
        {
            TextType = TextType.Phrase, Nominative = "Главбух", Genitive = "главбуха ", Dative = "главбуху", Accusative = "главбуха", Instrumental = "главбухом", Prepositional = "главбухе"
        };

        // Saving returns the stored correction, now with an id.
        var saved = Assert.IsType<DeclensionCorrectionViewDTO>(await Command(new SaveDeclensionCorrectionCommandViewDTO { DeclensionCorrection = correction }, admin));
        // The proposal for the same phrase now uses the saved forms, as Instrumental shows below.
        var proposal = (DeclensionCorrectionViewDTO)await Query(new GetDeclensionProposalQueryViewDTO { TextType = TextType.Phrase, Text = "Главбух" }, admin);

        Assert.NotEqual(Guid.Empty, saved.Id);
        Assert.Equal("главбуха", ((DeclensionCorrectionViewDTO)await Query(new GetDeclensionCorrectionQueryViewDTO { DeclensionCorrectionId = saved.Id }, admin)).Genitive);
        Assert.Equal("главбухом", proposal.Instrumental);
        // Phrases and name parts are listed apart: the phrase correction appears only in the
        // phrase list.
        Assert.Equal([saved.Id], ((List<DeclensionCorrectionViewDTO>)await Query(new GetAllPhraseDeclensionCorrectionsQueryViewDTO(), admin)).Select(x => x.Id));
        Assert.Empty((List<DeclensionCorrectionViewDTO>)await Query(new GetAllNamePartDeclensionCorrectionsQueryViewDTO(), admin));

        await Command(new RemoveDeclensionCorrectionCommandViewDTO { DeclensionCorrectionId = saved.Id }, admin);

        Assert.Empty((List<DeclensionCorrectionViewDTO>)await Query(new GetAllPhraseDeclensionCorrectionsQueryViewDTO(), admin));
        // After removal the correction is gone, and reading it throws EntityNotFoundException.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Query(new GetDeclensionCorrectionQueryViewDTO { DeclensionCorrectionId = saved.Id }, admin));
    }

    [Fact]
    public async Task Declension_requests_refuse_an_empty_text_an_unknown_correction_and_a_change_by_a_non_administrator()
    {
        var user = SignIn("petrova");
        var correction = new DeclensionCorrectionViewDTO { TextType = TextType.Phrase, Nominative = "Главбух", Genitive = "главбуха" };

        // A whitespace-only text is refused before any declension is proposed.
        await Assert.ThrowsAsync<ValidationException>(() => Query(new GetDeclensionProposalQueryViewDTO { TextType = TextType.Phrase, Text = " " }, user));
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Query(new GetDeclensionCorrectionQueryViewDTO { DeclensionCorrectionId = Guid.NewGuid() }, user));
        // petrova signs in as a plain User, so saving a correction is refused.
        await Assert.ThrowsAsync<ValidationException>(() => Command(new SaveDeclensionCorrectionCommandViewDTO { DeclensionCorrection = correction }, user));
        // Even an administrator is refused an empty correction.
        await Assert.ThrowsAsync<ValidationException>(() => Command(new SaveDeclensionCorrectionCommandViewDTO { DeclensionCorrection = new DeclensionCorrectionViewDTO() }, SignIn("ivanov", "Admin")));
    }

    [Fact]
    public async Task After_an_edit_the_approver_sees_the_history_and_what_the_edit_changed()
    {
        // smirnov edits the memo's text after it was sent; the deadline is left as it was.
        var document = await Execute<EditDocumentCommand>(await SentDemand(), "smirnov", x => x.Text = "Прошу провести сверку расчётов с поставщиками за декабрь.");
        var kuznetsova = SignIn("kuznetsova");

        var history = Assert.IsType<List<DocumentHistoryItemViewDTO>>(await Execute<DocumentHistoryQueryViewDTO>(document, kuznetsova));
        var diff = Assert.IsType<DocumentDiffViewDTO>(await Execute<DocumentDiffQueryViewDTO>(document, kuznetsova));
        var details = Assert.IsType<DocumentDetailsViewDTO>(await Execute<GetDetailsDocumentQueryViewDTO>(document, kuznetsova));

        // The first three history entries are create, send and edit, in that order; Take(3) leaves
        // any later entries unchecked.
        Assert.Equal([nameof(CreateDocumentCommand), nameof(SendToApprovementDocumentCommand), nameof(EditDocumentCommand)], history.Select(x => x.CommandName).Take(3));
        // The edit's entry carries the editor's appointment.
        Assert.Equal(Employee("smirnov").MainAppointment.Id, history[2].Profile.Appointment.Id);
        // The diff text holds HTML markup; both strong and italic tags appear after this edit.
        Assert.Contains("<strong>", diff.Text);
        Assert.Contains("<i>", diff.Text);
        // The deadline was not touched, so its diff state is Unchanged.
        Assert.Equal(DiffState.Unchanged, diff.Deadline.State);
        // The details carry the same diff the diff query returns.
        Assert.Equal(diff.Text, details.Diff.Text);
    }

    [Fact]
    public async Task The_receiver_in_work_gets_the_blank_of_an_answer_linked_to_the_request()
    {
        // ivanov is added as a second receiver; both approvers accept, and petrova takes the
        // request in work before asking for the answer blank.
        var request = await SentDemand("ivanov");
        request = await Execute<AcceptDocumentCommand>(request, "kuznetsova");
        request = await Execute<AcceptDocumentCommand>(request, "petrova");
        request = await Execute<TakeInWorkDocumentCommand>(request, "petrova");

        // IsAssignableFrom, so a subtype of the edit blank also passes.
        var blank = Assert.IsAssignableFrom<EditDocumentCommandViewDTO>(await Execute<GetAnswerBlankQueryViewDTO>(request, SignIn("petrova")));

        Assert.Equal(request.Id, blank.Request.Id);
        // The blank is for a new document that points back to the request.
        Assert.NotEqual(request.Id, blank.DocumentId);
    }

    [Fact]
    public async Task The_embedded_view_shows_the_document_with_its_approvement()
    {
        var document = await SentDemand();

        var view = Assert.IsType<DocumentEmbeddedViewDTO>(await Execute<GetEmbeddedDocumentViewQueryDTO>(document, SignIn("kuznetsova")));

        Assert.Equal(document.Id, view.Document.Id);
        // The view lists the approvement slot list type and carries a non-empty approvement.
        Assert.Contains(SignatureSlotListType.Approvement, view.SignatureSlotListTypes);
        Assert.NotEmpty(view.Approvement);
    }

    /// <summary>
    /// The chief's slot asks for a digital signature (nothing in the program sets that yet, so the
    /// test does), and she accepts with one.
    /// </summary>
    [Fact]
    public async Task The_detached_signatures_given_on_accepting_are_downloaded_as_a_zip()
    {
        var document = await SentDemand();
        // Finds kuznetsova's approvement slot by owner and sets its flag on the same instance that
        // the Execute call below builds its blank from.
        var slot = document.Approvement.Single(x => x.Owner.Employee == Employee("kuznetsova"));
        slot.DigitalSignatureRequired = true;
        document = await Execute<AcceptDocumentCommand>(document, "kuznetsova", x =>
        {
            // Base64 of a UTF-8 byte literal; the zip entry must hold those exact bytes.
            x.DigitalSignature = Convert.ToBase64String("подпись"u8.ToArray());
            x.DigitalSerialNumber = "01AB";
            x.DigitallySignedFileId = Guid.NewGuid();
        });

        // The author downloads the signatures given on the memo.
        var file = Assert.IsType<AttachmentFile>(await Execute<DownloadDetachedDigitalSignaturesDocumentQueryViewDTO>(document, SignIn("smirnov")));

        using var archive = new System.IO.Compression.ZipArchive(file.FileStream);
        var entry = Assert.Single(archive.Entries);
        // The entry is named by the literal 1, a space, the signer's last name with initials, then
        // .sig.
        Assert.Equal($"1 {Employee("kuznetsova").GetLastNameWithInitials()}.sig", entry.Name);
        using var content = new MemoryStream();
        await entry.Open().CopyToAsync(content);
        // The entry's bytes equal the decoded signature.
        Assert.Equal("подпись"u8.ToArray(), content.ToArray());
    }

    [Fact]
    public async Task Document_queries_are_refused_to_those_they_are_not_for()
    {
        // Edited by smirnov himself, which gives the refusals below their reasons.
        var document = await Execute<EditDocumentCommand>(await SentDemand(), "smirnov", x => x.Text = "Прошу провести сверку.");
        var smirnov = SignIn("smirnov");

        // The editor has no snapshot of his own edit, the author cannot answer his own request,
        // and nobody signed the memo digitally.
        await Assert.ThrowsAsync<ValidationException>(() => Execute<DocumentDiffQueryViewDTO>(document, smirnov));
        await Assert.ThrowsAsync<ValidationException>(() => Execute<GetAnswerBlankQueryViewDTO>(document, smirnov));
        await Assert.ThrowsAsync<ValidationException>(() => Execute<DownloadDetachedDigitalSignaturesDocumentQueryViewDTO>(document, smirnov));
        // The details do not fail for him; their Diff is simply null.
        Assert.Null(((DocumentDetailsViewDTO)await Execute<GetDetailsDocumentQueryViewDTO>(document, smirnov)).Diff);
    }

    [Fact]
    public async Task An_employee_tags_a_document_for_himself_and_only_he_takes_the_tag_off()
    {
        var document = await SentDemand();
        var smirnov = SignIn("smirnov");
        var (search, definitions) = (_host.Get<ISearchEngine>(), _host.Get<TokenDefinitionProvider>());
        // Tag tokens starting with the given prefix, searched for smirnov's holders, at most 10
        // groups.
        Task<List<TokenGroup>> Offered() => search.SearchTokens("Свер", [definitions.Tag], [], Personal("smirnov").GetHolders(), 10);
        // The send's own re-index is taken in first, so that only the tag's brings the tag in.
        await ServicesHost.Indexed(() => search.CountDocuments([_host.Get<ITokenFactory>().Create(definitions.DocumentState, DocumentState.OnApprovement)], Personal("smirnov").GetHolders()), x => x > 0);

        // The surrounding spaces are trimmed from the tag text.
        var tags = Assert.IsType<DocumentTagsViewDTO>(await Command(new AddTagCommandViewDTO { DocumentId = document.Id, Text = " Сверка " }, smirnov));
        // The same word again, in lower case; the offered tokens below still hold only the one
        // capitalised text.
        await Command(new AddTagCommandViewDTO { DocumentId = document.Id, Text = "сверка" }, smirnov);
        var tag = Assert.Single(tags.Values);
        // Waits until the index offers the tag.
        var offered = await ServicesHost.Indexed(Offered, x => x.Count > 0);
        Assert.Equal("Сверка", offered.SelectMany(x => x.Tokens).Single().Text);
        var kuznetsova = SignIn("kuznetsova");

        Assert.Equal(("Сверка", true), (tag.Text, tag.CanEdit));
        // kuznetsova's own add returns a list without smirnov's tag.
        Assert.Empty(((DocumentTagsViewDTO)await Command(new AddTagCommandViewDTO { DocumentId = document.Id, Text = "Срочно" }, kuznetsova)).Values.Where(x => x.Id == tag.Id));
        // Only the tag's author may take it off.
        await Assert.ThrowsAsync<ValidationException>(() => Command(new RemoveTagCommandViewDTO { DocumentId = document.Id, TagId = tag.Id }, kuznetsova));
        // A whitespace-only tag text is refused.
        await Assert.ThrowsAsync<ValidationException>(() => Command(new AddTagCommandViewDTO { DocumentId = document.Id, Text = " " }, kuznetsova));
        // smirnov's removal leaves his tag list empty.
        Assert.Empty(((DocumentTagsViewDTO)await Command(new RemoveTagCommandViewDTO { DocumentId = document.Id, TagId = tag.Id }, SignIn("smirnov"))).Values);
        // Waits until the index drops the tag again.
        Assert.Empty(await ServicesHost.Indexed(Offered, x => x.Count == 0));
    }

    [Fact]
    public async Task An_employees_tag_is_offered_in_search_to_him_and_not_to_his_chief()
    {
        var document = await SentDemand();
        await Command(new AddTagCommandViewDTO { DocumentId = document.Id, Text = "Срочно" }, SignIn("smirnov"));

        // Runs the token search as a view query and keeps only the texts of tokens whose
        // definition is named Tag.
        async Task<List<string>> Offered(string login) => ((List<TokenGroupViewDTO>)await Query(new SearchTokensQueryViewDTO { Term = "Сроч", SelectedTokens = [] }, SignIn(login)))
            .Where(x => x.Definition.Name == "Tag").SelectMany(x => x.Tokens).Select(x => x.Text).ToList();
        // Waits until smirnov is offered his tag.
        Assert.Equal(["Срочно"], await ServicesHost.Indexed(() => Offered("smirnov"), x => x.Count > 0));
        // By now the tag is indexed, so the chief's empty result comes from whose tag it is, not
        // from timing.
        Assert.Empty(await Offered("kuznetsova"));
    }

    /// <summary>
    /// A message is stored through its data converter, which the storage does not have yet; the
    /// requests on messages are seen joined and refusing a message that is not there.
    /// </summary>
    [Fact]
    public async Task Discussion_requests_refuse_a_message_that_is_not_there()
    {
        var document = await SentDemand();
        var smirnov = SignIn("smirnov");

        // Random ids match no message, so edit, delete and download each end in
        // EntityNotFoundException.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Command(new EditDiscussionMessageCommandViewDTO { MessageId = Guid.NewGuid(), Text = "Акт во вложении" }, smirnov));
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Command(new DeleteDiscussionMessageCommandViewDTO { MessageId = Guid.NewGuid() }, smirnov));
        await Assert.ThrowsAsync<EntityNotFoundException>(() => _host.Get<DocumentRequestViewService>().ExecuteAsync(new DownloadDiscussionAttachmentQueryViewDTO
        {
            DocumentId = document.Id, DocumentTypeId = document.Type!.Id, ProfileId = smirnov.ProfileId, DiscussionMessageId = Guid.NewGuid(), AttachmentId = Guid.NewGuid(), DownloadMode = "default"
        }, CancellationToken.None));
    }
}
