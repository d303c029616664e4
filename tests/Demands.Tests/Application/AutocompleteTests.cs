using Demands.Application;
using Demands.Application.Autocompletes;
using Demands.Application.Autocompletes.Appointments;
using Demands.Application.Autocompletes.Documents;
using Demands.Application.Autocompletes.Employees;
using Demands.Application.Autocompletes.OrgUnits;
using Demands.Application.Autocompletes.OrgUnitsOrAppointments;
using Demands.Application.Autocompletes.OrgUnitsOrEmployees;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

/// <summary>
/// The autocompletes as the host runs them: the user signed in, the query filled with the term and
/// ids the screen sends, and executed. The people are those of example/orgstructure.json; the
/// memo is Смирнов's to Петрова, through his chief Кузнецова. The abstract queries are run as an
/// add-on runs them: a small subclass whose assembly's requests are registered as the add-on's are.
/// Where an available item matched, unavailable ones are not shown, so a rule is seen through a term
/// that finds only the one it refuses.
/// </summary>
[Collection("Service locator")]
public class AutocompleteTests : IDisposable
{
    /// <summary>
    /// The id given to the contractor named «Ромашка» in the temporary file; the contractor test
    /// expects it never to be offered.
    /// </summary>
    private static readonly Guid Romashka = new("10000000-0000-0000-0000-000000000001");
    /// <summary>
    /// The org group id the employee query test passes as the add-on's group; it is expected to
    /// come back titled «Юристы».
    /// </summary>
    private static readonly Guid Lawyers = new("60000000-0000-0000-0000-000000000001");

    /// <summary>
    /// A new host per test instance, so every test starts from an empty document store; Dispose
    /// releases it.
    /// </summary>
    private readonly ServicesHost _host = new(services =>
    {
        // Registers this assembly's requests so the private OrgUnits, OrgUnitsOrEmployees,
        // Employees and Documents subclasses below can be executed like the library's own queries.
        services.AddRequestDescriptors(typeof(AutocompleteTests).Assembly);
        // The contractor autocomplete reads its list from this singleton's file path instead of
        // any real source.
        services.AddSingleton(new ContractorConfiguration { FakeContractorsJSONFilePath = Contractors() });
    });

    public void Dispose() => _host.Dispose();

    private static string Contractors()
    {
        // A fixed name in the temp directory, so each host rewrites the same file with the same
        // three contractors.
        var path = Path.Combine(Path.GetTempPath(), "autocomplete-contractors.json");
        // The raw string uses double braces for interpolation, so the JSON's single braces stay
        // literal and only Romashka is substituted.
        File.WriteAllText(path, $$"""
            [ { "id": "{{Romashka}}", "name": "ООО «Ромашка»" },
              { "id": "80000000-0000-0000-0000-000000000001", "name": "ООО «Василёк»" },
              { "id": "80000000-0000-0000-0000-000000000002", "name": "АО «Рогачёвский хлеб»" } ]
            """);
        return path;
    }

    /// <summary>
    /// Looks the employee up by the login the sign-in helper uses, so one login string identifies
    /// both the user and the person.
    /// </summary>
    private Employee Employee(string login) => _host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap[login];

    /// <summary>
    /// The null-forgiving operator assumes every login used here has a main appointment.
    /// </summary>
    private Appointment Appointment(string login) => Employee(login).MainAppointment!;

    private void SignIn(string login) => _host.SignIn(login);

    private async Task<Document> NewDemand()
    {
        var documents = _host.Get<IDocumentService>();
        // The author is Смирнов's personal profile, so every test memo has him as author.
        var author = Profile.CreatePersonal(Appointment("smirnov"));
        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var document = await documents.CreateNewDocument(type, author, Guid.NewGuid());
        // The create action must offer exactly one blank, and it must be a CreateDocumentCommand,
        // or the cast or Single throws.
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        // Петрова is the only receiver, at order 1.
        create.Receivers = [new DocumentApprover { Appointment = Appointment("petrova"), Order = 1 }];
        await documents.ExecuteCommand(create);
        // The document is read back so the caller gets its state after the create command ran.
        return await documents.GetDocument(document.Id);
    }

    private async Task<Document> Execute<TCommand>(Document document, string login, Action<TCommand>? fill = null)
        where TCommand : IDocumentCommand
    {
        var documents = _host.Get<IDocumentService>();
        // Takes the first blank of the command type offered to that login's personal profile;
        // First throws when the user is offered none, which fails the test at that step.
        var command = documents.GetCommandsBlanksFor<TCommand>(document, Profile.CreatePersonal(Appointment(login))).First();
        // Optional, because commands such as accept need nothing filled.
        fill?.Invoke(command);
        await documents.ExecuteCommand(command);
        return await documents.GetDocument(document.Id);
    }

    /// <summary>
    /// The items offered, by title, each with whether it may be chosen and why not.
    /// </summary>
    private static async Task<Dictionary<string, (bool IsAvailable, string Comment)>> Offered(IAutocompleteQuery query) =>
        (await query.Execute(CancellationToken.None)).Items.OfType<AutocompleteItem<object>>()
            .ToDictionary(x => x.Title, x => (x.IsAvailable, x.Comment));

    /// <summary>
    /// Full titles as items carry them, used as keys into the Offered map.
    /// </summary>
    private const string Petrova = "Петрова Мария Сергеевна", Kuznetsova = "Кузнецова Елена Викторовна",
        Ivanov = "Иванов Иван Иванович", Sidorov = "Сидоров Алексей Петрович", Smirnov = "Смирнов Дмитрий Олегович";

    [Fact]
    public async Task Approvers_are_the_authors_chief_his_unit_and_managers_of_other_units_but_the_CEO()
    {
        var document = await NewDemand();
        SignIn("smirnov");

        // Keys are compared as a sequence, so each expected list also fixes the order of the
        // items.
        Assert.Equal([Kuznetsova], (await Offered(new DocumentInnerChiefApproverAutocompleteQuery { DocumentId = document.Id, Term = "" })).Keys);
        Assert.Equal([Kuznetsova], (await Offered(new DocumentInnerEmployeeApproverAutocompleteQuery { Term = "" })).Keys);
        Assert.Equal([Petrova], (await Offered(new DocumentOuterApproverAutocompleteQuery { Term = "" })).Keys);
        // Кузнецова is absent from the empty-term result, so she is only seen, with her refusal,
        // when the term names her alone.
        Assert.Equal((false, "Нельзя отправить начальнику собственного подразделения"),
            (await Offered(new DocumentOuterApproverAutocompleteQuery { Term = "Кузнецова" }))[Kuznetsova]);
        Assert.Equal((false, "Можно назначить только утверждающим"),
            (await Offered(new DocumentOuterApproverAutocompleteQuery { Term = "Иванов" }))[Ivanov]);
    }

    [Fact]
    public async Task A_preapprover_is_of_the_approvers_unit_above_or_below_it_or_an_approver_but_not_the_author()
    {
        // Sending to approvement creates the slots; Single then requires exactly one slot owned by
        // Кузнецова's appointment.
        var document = await Execute<SendToApprovementDocumentCommand>(await NewDemand(), "smirnov");
        var slot = document.Approvement.Single(x => x.Owner == Appointment("kuznetsova"));
        SignIn("kuznetsova");
        // A fresh query per term, all against the same document and slot.
        DocumentPreapproverAutocompleteQuery Query(string term) => new() { DocumentId = document.Id, ApprovementSlotId = slot.Id, Term = term };

        Assert.True((await Offered(Query("Петрова")))[Petrova].IsAvailable);
        Assert.Equal((false, "Нельзя назначать автора документа"), (await Offered(Query("Смирнов")))[Smirnov]);
        Assert.Equal((false, "Не является подчинённым, начальником или согласующим"), (await Offered(Query("Сидоров")))[Sidorov]);
    }

    [Fact]
    public async Task A_verifier_of_several_implementors_is_a_top_manager_or_a_supervisor_of_them_all()
    {
        SignIn("petrova");
        var query = new DocumentImplementorVerifierAutocompleteQuery
        {
            ImplementorsIds = [Appointment("sidorov").Id, Appointment("smirnov").Id],
            Term = "Кузнецова"
        };

        // Сидоров and Смирнов are the implementors, and Кузнецова is refused as a verifier for the
        // two together.
        Assert.Equal((false, "Не является топ менеджером или подчинённым ответственного"), (await Offered(query))[Kuznetsova]);
    }

    [Fact]
    public async Task Acquaintance_reaches_the_own_units_and_chiefs_and_distribution_people_only()
    {
        var document = await NewDemand();
        SignIn("petrova");

        var acquaintance = await Offered(new DocumentAcquaintanceAutocompleteQuery { DocumentId = document.Id, Term = "" });
        // The own unit «Бухгалтерия» is expected ahead of the two people.
        Assert.Equal(["Бухгалтерия", Ivanov, Sidorov], acquaintance.Keys);
        Assert.Equal((false, "Только подчинённые подразделения, либо вложенные в ваше самостоятельное подразделение"),
            (await Offered(new DocumentAcquaintanceAutocompleteQuery { DocumentId = document.Id, Term = "Юридический" }))["Юридический отдел"]);

        // Distribution takes in Кузнецова, but Петрова, the signed-in user, is not among the
        // receivers.
        var distribution = await Offered(new DistributionAcquaintanceReceiverAutocompleteQuery { DocumentId = document.Id, Term = "" });
        Assert.Contains(Kuznetsova, distribution.Keys);
        Assert.DoesNotContain(Petrova, distribution.Keys);
        Assert.Equal((false, "Нельзя выбрать подразделение"),
            (await Offered(new DistributionAcquaintanceReceiverAutocompleteQuery { DocumentId = document.Id, Term = "Бухгалтерия" }))["Бухгалтерия"]);
    }

    [Fact]
    public async Task Work_is_delegated_to_the_slot_owners_subordinates_not_yet_on_it_and_only_by_one_on_the_slot()
    {
        // Send, then Кузнецова's and Петрова's acceptances, bring the memo to Петрова's
        // implementation slot.
        var document = await Execute<SendToApprovementDocumentCommand>(await NewDemand(), "smirnov");
        document = await Execute<AcceptDocumentCommand>(document, "kuznetsova");
        document = await Execute<AcceptDocumentCommand>(document, "petrova");
        // Сидоров becomes a responsible first, which is why he is later refused as already chosen
        // for this part of the work.
        document = await Execute<SetResponsiblesDocumentCommand>(document, "petrova",
            x => x.Responsibles.Add(new SetResponsiblesDocumentCommand.Responsible { Appointment = Appointment("sidorov") }));
        var slot = document.Implementation.Single(x => x.Owner == Appointment("petrova"));
        DocumentDelegationImplementorAutocompleteQuery Query(string term) =>
            new() { DocumentId = document.Id, DocumentTypeId = document.Type!.Id, ImplementationSlotId = slot.Id, Term = term };

        SignIn("petrova");
        // With Сидоров already on the slot, only the unit remains available for the empty term.
        Assert.Equal(["Бухгалтерия"], (await Offered(Query(""))).Keys);
        Assert.Equal((false, "Уже выбран на данной части работ"), (await Offered(Query("Сидоров")))[Sidorov]);
        Assert.Equal((false, "Не является подчинённым"), (await Offered(Query("Смирнов")))[Smirnov]);

        SignIn("kuznetsova");
        // Кузнецова holds no place on the slot, and the query throws instead of returning refused
        // items.
        await Assert.ThrowsAsync<ValidationException>(() => Query("").Execute(CancellationToken.None));
    }

    [Fact]
    public async Task Contractors_are_found_by_name_and_our_own_company_is_not_one()
    {
        SignIn("smirnov");

        // «Ромашка» also starts with «ООО», yet only «Василёк» is expected.
        Assert.Equal(["ООО «Василёк»"], (await Offered(new ContractorAutocompleteQuery { Term = "ООО" })).Keys);
        // Three contractors are in the file and two are expected, the one with the Romashka id
        // being left out.
        Assert.Equal(2, (await Offered(new ContractorAutocompleteQuery { Term = "" })).Count);
    }

    [Fact]
    public async Task A_discussion_message_goes_to_all_or_to_others_who_get_access_if_they_lack_it()
    {
        var document = await NewDemand();
        SignIn("smirnov");

        var receivers = await Offered(new DiscussionMessageReceiverAutocompleteQuery { DocumentId = document.Id, Term = "" });
        // The «Всем» item is available with a null comment.
        Assert.Equal((true, null), receivers["Всем"]);
        Assert.Equal((true, "Будет выдан доступ к документу"), receivers[Sidorov]);
        Assert.DoesNotContain(Smirnov, receivers.Keys);
        Assert.Equal((false, "Нельзя отправить сообщение самому себе"),
            (await Offered(new DiscussionMessageReceiverAutocompleteQuery { DocumentId = document.Id, Term = "Смирнов" }))[Smirnov]);
    }

    [Fact]
    public async Task An_add_ons_org_unit_query_hides_units_whose_chief_is_chosen_and_finds_units_or_people_by_words()
    {
        SignIn("smirnov");

        // Passing Петрова's appointment as a chief to remove makes her unit, «Бухгалтерия», the
        // one refused.
        var units = await Offered(new OrgUnits { ChiefAppointmentIdsToRemove = [Appointment("petrova").Id], Term = "" });
        Assert.Equal(["Ромашка", "Юридический отдел"], units.Keys);
        Assert.Equal((false, "Уже выбран"), (await Offered(new OrgUnits { ChiefAppointmentIdsToRemove = [Appointment("petrova").Id], Term = "Бухгалтерия" }))["Бухгалтерия"]);

        // The lower-case term still finds the unit, and the name «Мария» finds only Петрова.
        Assert.Equal(["Бухгалтерия"], (await Offered(new OrgUnitsOrEmployees { Term = "бухгалтерия" })).Keys);
        Assert.Equal([Petrova], (await Offered(new OrgUnitsOrEmployees { Term = "Мария" })).Keys);
    }

    [Fact]
    public async Task An_add_ons_employee_query_offers_an_org_group_with_its_people_and_refuses_one_chosen()
    {
        SignIn("smirnov");

        // Naming a group turns on EnableOrgGroups, and the group is expected as the first item,
        // holding its people.
        var result = await new Employees { Groups = [Lawyers], Term = "" }.Execute(CancellationToken.None);
        var group = Assert.IsType<AutocompleteGroup<object>>(result.Items[0]);
        Assert.Equal("Юристы", group.Title);
        // Sorted before comparing, so the test does not depend on the order of people within the
        // group.
        Assert.Equal([Kuznetsova, Smirnov], group.Items.Select(x => x.Title).Order());
        // IdsToRemove takes the employee id, not an appointment id.
        Assert.Equal((false, "Уже выбран"), (await Offered(new Employees { IdsToRemove = [Employee("sidorov").Id], Term = "Сидоров" }))[Sidorov]);
    }

    [Fact]
    public async Task An_add_ons_document_query_finds_a_document_by_its_id_refuses_one_chosen_and_puts_the_best_match_first()
    {
        var first = await NewDemand();
        var second = await NewDemand();
        SignIn("smirnov");

        // The term is the second document's id, and removing that id yields a single refused item,
        // not an empty result.
        var result = await new Documents { Source = [first, second], Term = second.Id.ToString(), IdsToRemove = [second.Id] }.Execute(CancellationToken.None);

        var item = Assert.IsType<AutocompleteItem<object>>(Assert.Single(result.Items));
        Assert.Equal((second.Id, false, "Уже выбран"), (((DocumentInfoViewDTO)item.Value).Id, item.IsAvailable, item.Comment));
        // The add-on scores the later document higher, so it comes first.
        result = await new Documents { Source = [first, second], Term = "" }.Execute(CancellationToken.None);
        // The later document carries the higher RelevanceScore, and it is expected first.
        Assert.Equal([second.Id, first.Id], result.Items.Cast<AutocompleteItem<object>>().Select(x => ((DocumentInfoViewDTO)x.Value).Id));
    }

    /// <summary>
    /// No overrides: the abstract query runs with its own behaviour.
    /// </summary>
    private class OrgUnits : OrgUnitAutocompleteQuery;

    private class OrgUnitsOrEmployees : OrgUnitOrEmployeeAutocompleteQuery
    {
        /// <summary>
        /// Each found unit or person is converted to its id.
        /// </summary>
        protected override object Convert(Entity entity) => entity.Id;
    }

    /// <summary>
    /// An employee field offering the org groups the add-on names.
    /// </summary>
    private class Employees : EmployeeAutocompleteQuery
    {
        public List<Guid> Groups { get; set; } = [];

        /// <summary>
        /// Org groups are only enabled when the test named at least one.
        /// </summary>
        protected override bool EnableOrgGroups => Groups.Count > 0;

        /// <summary>
        /// The ids of the org groups to offer, as the test set them.
        /// </summary>
        protected override List<Guid> OrgGroupIds => Groups;
    }

    /// <summary>
    /// A document field over the documents the add-on found.
    /// </summary>
    private class Documents : DocumentAutocompleteQuery
    {
        public List<Document> Source { get; set; } = [];

        /// <summary>
        /// The index becomes the RelevanceScore, so with [first, second] the scores are 0 and 1;
        /// titles are copied so Offered can key items by them.
        /// </summary>
        protected override List<AutocompleteItem<DocumentInfo>> GetSourceItems() =>
            Source.Select((x, i) => new AutocompleteItem<DocumentInfo>(x.ToInfo()) { Title = x.Title, RelevanceScore = i }).ToList();
    }
}
