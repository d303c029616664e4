using Demands.Application.Public.View;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Contractors;
using Demands.Core.Model;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Types.Factories;
using Demands.Tests.Application;
using Microsoft.Extensions.DependencyInjection;
using Solo.Plugin.Module.DocumentFields;

namespace Demands.Tests.Converters;

/// <summary>
/// What the screens read back after a command is stored: each stored command with what its note
/// stickers read, the errand's tasks, the access history, a contractor field. People of
/// example/orgstructure.json: Смирнов writes to Петрова through his chief Кузнецова.
/// </summary>
[Collection("Service locator")]
public class StoredCommandTests : ViewFlow
{
    /// <summary>
    /// The chief reads the sending by its started slots; the coordinator (the finished slot's owner)
    /// reads his comment, and the chief still opens the document after the finish and the return.
    /// </summary>
    [Fact]
    public async Task The_sending_and_the_finished_coordination_are_read_back_with_their_slots_and_comment()
    {
        var id = await Sent();
        Assert.Equal("Документ поступил на согласование от Смирнов Д.О.", (await Details("kuznetsova", id)).NoteSticker.Text);

        await Offered<SendToCoordinationDocumentCommandViewDTO>("kuznetsova", id, x => x.CoordinatorAppointmentId = Smirnov);
        await Offered<FinishCoordinationDocumentCommandViewDTO>("smirnov", id, x => x.Comment = "Замечаний нет");

        Assert.Equal("Замечаний нет", (await Details("smirnov", id)).NoteSticker.Parameters);
        Assert.NotNull((await Details("kuznetsova", id)).Document);
        await Offered<BackToCoordinationDocumentCommandViewDTO>("smirnov", id);
        Assert.NotNull((await Details("kuznetsova", id)).Document);
    }

    [Fact]
    public async Task The_author_reads_the_rejection_with_its_comment()
    {
        var id = await Sent();

        await Offered<RejectDocumentCommandViewDTO>("kuznetsova", id, x => x.Comment = "Не согласовано");

        Assert.Equal("Не согласовано", (await Details("smirnov", id)).NoteSticker.Parameters);
    }

    /// <summary>
    /// Кузнецова's errand registered with two new tasks (the screen sends them without ids): she
    /// opens it, and each task keeps an id of its own.
    /// </summary>
    [Fact]
    public async Task The_author_opens_her_errand_registered_with_two_new_tasks()
    {
        var (id, type) = (Guid.NewGuid(), ErrandTypeFactory.DocumentTypeId);
        var edit = new EditDocumentCommandViewDTO
        {
            DocumentId = id, DocumentTypeId = type, DocumentType = new() { Id = type }, Title = "Подготовить договор поставки",
            ImplementationTasks =
            [
                new() { Title = "Договор", Text = "Подготовить договор", Deadline = new DateTime(2027, 2, 1), Implementors = [new() { Appointment = A(Smirnov) }] },
                new() { Title = "Смета", Text = "Подготовить смету", Deadline = new DateTime(2027, 2, 15), Implementors = [new() { Appointment = A(Smirnov) }] }
            ]
        };
        await Run("kuznetsova", edit);

        await Offered<RegisterDocumentCommandViewDTO>("kuznetsova", id, x => x.EditCommand = edit, type);

        var tasks = (await Details("kuznetsova", id, type)).ImplementationTasks;
        Assert.Equal(["Договор", "Смета"], tasks.Select(x => x.Title).Order());
        Assert.Equal(2, tasks.Select(x => x.Id).Where(x => x != Guid.Empty).Distinct().Count());
    }

    [Fact]
    public async Task Opening_a_document_is_written_to_its_access_history()
    {
        var id = await Sent();

        await Operation("petrova", async (scope, _) => { await scope.GetRequiredService<IDocumentViewService>().OnGet(id); return 0; });

        var item = Assert.Single((await _host.Get<IDocumentService>().GetDetails(id))!.AccessHistory);
        Assert.Equal((DocumentAccessEvent.ViewDocument, Petrova), (item.Event, item.Profile.Appointment.Id));
    }

    /// <summary>
    /// An add-on's contractor details field keeps the whole contractor, its bank accounts too, in its
    /// stored form and back from the screen.
    /// </summary>
    [Fact]
    public void A_contractor_field_keeps_the_whole_contractor_stored_and_on_the_screen()
    {
        var contractor = new Contractor(Guid.NewGuid())
        {
            Name = "ООО Ромашка", ShortName = "Ромашка", TaxpayerIdentificationNumber = "6901000001",
            Address = new ContractorAddress { Locality = "Тверь", Street = "Советская" },
            Contacts = [new ContractorContact("email", "office@romashka.ru")],
            Representatives = [new ContractorRepresentative { LastName = "Орлов", FirstName = "Пётр", Gender = Gender.Male }],
            BankAccounts = [new ContractorBankAccount { AccountNumber = "40702810000000000001", Bank = new ContractorBank { BankName = "Банк" } }]
        };
        var field = new ContractorDetailsDocumentFieldConverter();

        var stored = (Contractor)field.FromDataDTO(field.ToDataDTO(contractor));
        var view = (ContractorDetailsViewDTO)field.ToViewDTO(contractor);
        var fromScreen = (Contractor)field.FromViewDTO(view);

        Assert.Equal((contractor.Id, contractor), (stored.Id, stored));
        Assert.Equal(("ООО Ромашка", "40702810000000000001"), (view.Name, view.BankAccounts.Single().AccountNumber));
        Assert.Equal((contractor.Id, contractor), (fromScreen.Id, fromScreen));
    }
}
