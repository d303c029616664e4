using Demands.Application.View.DTO.Command.Documents;
using Demands.Services.Exceptions;
using Demands.Services.OrgStructure;
using Demands.Services.Types.Factories;

namespace Demands.Tests.Application;

/// <summary>
/// The rules the approval and implementation steps rest on, each seen refusing a request the host
/// sends through the view service: who may add receivers, who sends to coordination, who registers,
/// when a slot taken on oneself is given up, and the reason a refusal needs. People of
/// example/orgstructure.json: Смирнов writes to Петрова through his chief Кузнецова.
/// </summary>
[Collection("Service locator")]
public class ViewFlowRefusalTests : ViewFlow
{
    [Fact]
    public async Task Only_the_author_or_a_started_receiver_adds_receivers()
    {
        var id = await Sent();
        await Assert.ThrowsAsync<LackPermissionException>(() =>
            Run("kuznetsova", new AddReceiversDocumentCommandViewDTO { DocumentId = id, DocumentTypeId = DemandType, Receivers = [A(Ivanov)] }));
    }

    [Fact]
    public async Task A_receiver_added_on_approval_heads_a_unit_as_a_sent_one_does()
    {
        var id = await Sent();
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        var error = await Assert.ThrowsAsync<ValidationException>(() => Offered<AddReceiversDocumentCommandViewDTO>("petrova", id, x => x.Receivers = [A(Sidorov)]));
        Assert.StartsWith("Адресат Сидоров Алексей Петрович (Бухгалтер 2 категории) должен быть начальником", error.Message);
        Assert.DoesNotContain((await Stored(id)).Approvement, x => x.Owner!.Id == Sidorov);
    }

    [Fact]
    public async Task An_approver_sends_to_coordination_only_from_her_started_slot()
    {
        var id = await Sent();
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        await Assert.ThrowsAsync<LackPermissionException>(() =>
            Run("kuznetsova", new SendToCoordinationDocumentCommandViewDTO { DocumentId = id, DocumentTypeId = DemandType, CoordinatorAppointmentId = Smirnov }));
    }

    private static readonly Guid ErrandType = ErrandTypeFactory.DocumentTypeId;

    /// <summary>
    /// Кузнецова's errand with one task for Смирнов, not registered yet.
    /// </summary>
    private async Task<Guid> Errand()
    {
        var id = Guid.NewGuid();
        await Run("kuznetsova", new EditDocumentCommandViewDTO
        {
            DocumentId = id, DocumentTypeId = ErrandType, DocumentType = new() { Id = ErrandType },
            Title = "Подготовить договор", Text = "Подготовить договор поставки бумаги.",
            ImplementationTasks = [new() { Title = "Договор", Text = "Подготовить договор поставки", Deadline = new DateTime(2027, 2, 1), Implementors = [new() { Appointment = A(Smirnov) }] }]
        });
        return id;
    }

    [Fact]
    public async Task An_errand_is_not_registered_without_the_clerk_permission()
    {
        var id = await Errand();
        // Her appointment ends: a profile of an ended appointment holds no permission.
        _host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap["kuznetsova"].Appointments.Single().To = DateTime.Today;

        await Assert.ThrowsAsync<LackPermissionException>(() => Run("kuznetsova", new RegisterDocumentCommandViewDTO { DocumentId = id, DocumentTypeId = ErrandType }));
    }

    /// <summary>
    /// The register and the edit sent with it are one request: the register refused, the edit that
    /// took the tasks away is not stored either.
    /// </summary>
    [Fact]
    public async Task A_refused_register_stores_nothing_of_the_edit_sent_with_it()
    {
        var id = await Errand();
        var edit = new EditDocumentCommandViewDTO { DocumentId = id, DocumentTypeId = ErrandType, DocumentType = new() { Id = ErrandType }, Title = "Подготовить договор поставки" };
        var refusal = await Assert.ThrowsAsync<ValidationException>(() => Offered<RegisterDocumentCommandViewDTO>("kuznetsova", id, x => x.EditCommand = edit, ErrandType));
        Assert.Equal("Укажите задачи", refusal.Message);

        var details = await Details("kuznetsova", id, ErrandType);
        Assert.Equal(("Подготовить договор", "Договор"), (details.Document.Title, Assert.Single(details.ImplementationTasks).Title));
    }

    [Fact]
    public async Task A_slot_taken_on_oneself_is_not_given_up_once_a_responsible_works_in_it()
    {
        var id = await Sent();
        await Offered<SetOneselfImplementorDocumentCommandViewDTO>("kuznetsova", id, x => x.SetResponsiblesCommand = null!);
        var unset = (await Details("kuznetsova", id)).Commands.OfType<UnsetOneselfImplementorDocumentCommandViewDTO>().Single();
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        await Offered<AcceptDocumentCommandViewDTO>("petrova", id);
        await Offered<SetResponsiblesDocumentCommandViewDTO>("kuznetsova", id, x => x.Responsibles.Add(new() { Appointment = A(Smirnov), Deadline = new DateTime(2027, 1, 15) }));

        await Assert.ThrowsAsync<ValidationException>(() => Run("kuznetsova", unset));
    }

    [Fact]
    public async Task Refusing_to_approve_and_prerejecting_need_a_reason()
    {
        var id = await Sent();
        var refusal = await Assert.ThrowsAsync<ValidationException>(() => Offered<RefuseToApproveDocumentCommandViewDTO>("kuznetsova", id));
        Assert.Equal("Укажите причину отказа", refusal.Message);

        await Offered<SendToPreapprovementDocumentCommandViewDTO>("kuznetsova", id, x => x.Preapprovers = [new() { Appointment = A(Smirnov) }]);
        var prerejection = await Assert.ThrowsAsync<ValidationException>(() => Offered<PrerejectDocumentCommandViewDTO>("smirnov", id));
        Assert.Equal("Укажите причину отказа", prerejection.Message);
    }
}
