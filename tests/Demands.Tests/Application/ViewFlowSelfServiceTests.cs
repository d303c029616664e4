using Demands.Application.View;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.User;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Infrastructure;
using Demands.Request;
using Demands.Services;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Signatures;

namespace Demands.Tests.Application;

/// <summary>
/// The self-service steps of implementation driven as the host drives them (one operation a request,
/// the user signed in, the command as the details offer it): setting and editing the implementation,
/// taking a memo on oneself, controlling a subordinate's task, taking an org unit's responsibility.
/// People of example/orgstructure.json: Смирнов (Юридический отдел, chief Кузнецова) writes to
/// Петрова, chief of Бухгалтерия, where Сидоров works.
/// </summary>
[Collection("Service locator")]
public class ViewFlowSelfServiceTests : ViewFlow
{
    private static readonly Guid Accounting = new("10000000-0000-0000-0000-000000000002");

    private async Task<List<DocumentCommandViewDTO>> Commands(string login, Guid id) => (await Details(login, id)).Commands.ToList();

    private async Task<Guid> Approved(params Guid[] receivers)
    {
        var id = await Sent(receivers);
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        foreach (var receiver in receivers.Take(1))
            await Offered<AcceptDocumentCommandViewDTO>(receiver == Petrova ? "petrova" : "ivanov", id);
        return id;
    }

    [Fact]
    public async Task The_author_edits_the_task_he_added_but_neither_sets_the_implementation_in_work_nor_edits_a_receivers_slot()
    {
        var id = await Approved(Petrova);
        await Offered<AddImplementationDocumentCommandViewDTO>("smirnov", id, x => x.ImplementationTasks =
            [new() { Title = "Акт сверки", Text = "Подписать акт сверки", Deadline = new DateTime(2027, 1, 20), Implementors = [new() { Appointment = A(Sidorov) }] }]);
        // The implementation is set only while the memo is approved and not yet in work; a receiver's
        // slot follows her approval slot and is not edited on its own.
        var commands = await Commands("smirnov", id);
        Assert.Empty(commands.OfType<SetImplementationDocumentCommandViewDTO>());
        Assert.Equal([Sidorov], commands.OfType<EditImplementationSlotDocumentCommandViewDTO>().Select(x => x.Implementor.Id));

        var document = await Offered<EditImplementationSlotDocumentCommandViewDTO>("smirnov", id, x => (x.Title, x.Implementor, x.Deadline) = ("Акт сверки за ноябрь", A(Ivanov), new DateTime(2027, 2, 1)));
        var slot = document.Implementation.Single(x => x.ParentSlot == null);
        Assert.Equal(("Акт сверки за ноябрь", Ivanov, new DateTime(2027, 2, 1)), (slot.Task!.Title, slot.Owner!.Id, slot.Deadline));
    }

    [Fact]
    public async Task The_authors_chief_takes_the_memo_on_herself_on_approval_gives_it_up_and_takes_it_again()
    {
        var id = await Sent(Petrova);
        // Only the chief of the author's unit or a listener takes a memo on.
        Assert.Empty((await Commands("sidorov", id)).OfType<SetOneselfImplementorDocumentCommandViewDTO>());
        var document = await Offered<SetOneselfImplementorDocumentCommandViewDTO>("kuznetsova", id, x => (x.Deadline, x.SetResponsiblesCommand) = (new DateTime(2027, 1, 20), null!));
        Assert.Equal(ImplementationState.NotStarted, document.Implementation.Single(x => x.Owner!.Id == Kuznetsova).ImplementationState);

        document = await Offered<UnsetOneselfImplementorDocumentCommandViewDTO>("kuznetsova", id);
        Assert.DoesNotContain(document.Implementation, x => x.Owner!.Id == Kuznetsova);

        await Offered<SetOneselfImplementorDocumentCommandViewDTO>("kuznetsova", id, x => x.SetResponsiblesCommand = null!);
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        document = await Offered<AcceptDocumentCommandViewDTO>("petrova", id);
        Assert.Equal(ImplementationState.Started, document.Implementation.Single(x => x.Owner!.Id == Kuznetsova).ImplementationState);
        Assert.Empty((await Commands("kuznetsova", id)).OfType<SetOneselfImplementorDocumentCommandViewDTO>());
    }

    [Fact]
    public async Task The_chief_controls_her_subordinates_task_herself()
    {
        var id = await Approved(Petrova);
        await Offered<AddImplementationDocumentCommandViewDTO>("smirnov", id, x => x.ImplementationTasks =
            [new() { Title = "Акт сверки", Text = "Подписать акт сверки", Deadline = new DateTime(2027, 1, 20), Implementors = [new() { Appointment = A(Sidorov) }] }]);
        // The added task follows the receiver's work; then only a supervisor of its implementor (or a
        // top manager) controls it.
        await Offered<ImplementDocumentCommandViewDTO>("petrova", id);
        Assert.Empty((await Commands("kuznetsova", id)).OfType<SetOneselfControllerDocumentCommandViewDTO>());

        var document = await Offered<SetOneselfControllerDocumentCommandViewDTO>("petrova", id, x => x.SetControllersCommand = null!);
        var seat = Assert.Single(document.ImplementationControl);
        Assert.Equal((Petrova, "Акт сверки"), (seat.Owner!.Id, seat.ImplementationTask!.Title));
        Assert.Empty((await Commands("petrova", id)).OfType<SetOneselfControllerDocumentCommandViewDTO>());
    }

    [Fact]
    public async Task A_member_of_the_unit_the_receiver_delegated_to_takes_the_responsibility_and_gives_it_up()
    {
        var id = await Approved(Petrova, Ivanov);
        await Offered<TakeInWorkDocumentCommandViewDTO>("petrova", id);
        // A unit's delegation starts at once, without «take in work at once»: its members take it on themselves.
        await Offered<SetResponsiblesDocumentCommandViewDTO>("petrova", id, x => x.Responsibles =
            [new() { OrgUnit = new() { Id = Accounting }, Deadline = new DateTime(2027, 1, 15) }]);
        Assert.Empty((await Commands("kuznetsova", id)).OfType<SetOneselfResponsibleDocumentCommandViewDTO>());

        var document = await Offered<SetOneselfResponsibleDocumentCommandViewDTO>("sidorov", id);
        var sidorov = document.Implementation.Single(x => x.Owner!.Id == Petrova).Delegations.Single(x => x.Signer?.Id == Sidorov);
        Assert.Equal((ImplementationState.Started, Accounting), (sidorov.ImplementationState, sidorov.GranterDelegation!.SignerOrgUnit!.Id));

        document = await Offered<UnsetOneselfResponsibleDocumentCommandViewDTO>("sidorov", id);
        Assert.DoesNotContain(document.Implementation.Single(x => x.Owner!.Id == Petrova).Delegations, x => x.Signer?.Id == Sidorov);
    }
}
