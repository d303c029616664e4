/*
 * Runs the view requests against a fresh ServicesHost per test. Each test signs a user in through
 * the host and resolves services from it. NewDemand stores a draft by creating a document and
 * executing its single create blank, so the details and blank queries have a real document to
 * read. Execute fills a query with that document's id and type and the caller's profile, then
 * passes it to DocumentRequestViewService. The autocomplete tests build their query objects
 * directly and run them after SignIn, so the signed-in user must be set before the query executes.
 */
using Demands.Application.Autocompletes;
using Demands.Application.Autocompletes.Appointments;
using Demands.Application.View;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Employees;
using Demands.Services.Exceptions;
using Demands.Application.View.DTO.Queries;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core;
using Demands.Services;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Engine;
using Demands.Tests.Services;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Http;

namespace Demands.Tests.Application;

/// <summary>
/// The view requests as a host runs them through the composition root: a document's details, its
/// blanks, the autocompletes and the user's view. The people are those of example/orgstructure.json,
/// found by login.
/// </summary>
[Collection("Service locator")]
public class ViewRequestsTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance for every test, so each test gets its own host and nothing
    /// it creates carries over; Dispose releases the host.
    /// </summary>
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// Looks the person up by domain login in the organization view; a login absent from the org
    /// structure throws KeyNotFoundException.
    /// </summary>
    private Employee Employee(string login) => _host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap[login];

    private User SignIn(string login) => _host.SignIn(login);

    /// <summary>
    /// A memo of смирнов to петрова, created through the engine.
    /// </summary>
    private async Task<Document> NewDemand()
    {
        var documents = _host.Get<IDocumentService>();
        // The same personal profile, built from the author's main appointment, is passed both to
        // CreateNewDocument and to CreateBlanks.
        var author = Profile.CreatePersonal(Employee("smirnov").MainAppointment);
        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var document = await documents.CreateNewDocument(type, author, Guid.NewGuid());
        // Single and the cast make the helper fail at once if the type offers anything other than
        // exactly one create blank.
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        // One receiver, first in order.
        create.Receivers = [new DocumentApprover { Appointment = Employee("petrova").MainAppointment, Order = 1 }];
        await documents.ExecuteCommand(create);
        // The document is read again so that callers see its state after the create command, not
        // the instance from before it.
        return await documents.GetDocument(document.Id);
    }

    /// <summary>
    /// The new() constraint lets one helper build any document query; the result is typed object,
    /// so each test asserts the DTO type it expects.
    /// </summary>
    private Task<object> Execute<TQuery>(Document document, User user) where TQuery : DocumentQueryViewDTO, new() =>
        _host.Get<DocumentRequestViewService>().ExecuteAsync(new TQuery { DocumentId = document.Id, DocumentTypeId = document.Type!.Id, ProfileId = user.ProfileId }, CancellationToken.None);

    [Fact]
    public async Task The_author_sees_the_details_of_his_draft_with_its_commands_and_approvers()
    {
        var document = await NewDemand();
        var smirnov = SignIn("smirnov");

        // The test expects the author's own draft to offer at least one command and to have no
        // discussion messages yet.
        var details = Assert.IsType<DocumentDetailsViewDTO>(await Execute<GetDetailsDocumentQueryViewDTO>(document, smirnov));

        Assert.Equal(document.Id, details.Document.Id);
        Assert.NotEmpty(details.Commands);
        Assert.Equal(0, details.DiscussionMessagesCount);
    }

    [Fact]
    public async Task The_author_gets_the_edit_blank_of_his_draft_and_a_prototype_blank_from_it()
    {
        var document = await NewDemand();
        var smirnov = SignIn("smirnov");

        // IsAssignableFrom is used because the service returns object and the blank may be a
        // subtype of EditDocumentCommandViewDTO.
        var edit = Assert.IsAssignableFrom<EditDocumentCommandViewDTO>(await Execute<GetEditBlankQueryViewDTO>(document, smirnov));
        var prototype = Assert.IsAssignableFrom<EditDocumentCommandViewDTO>(await Execute<GetPrototypeBlankQueryViewDTO>(document, smirnov));

        Assert.Equal((document.Id, "О сверке расчётов"), (edit.DocumentId, edit.Title));
        // The prototype is a blank for a new document: it gets its own id but copies the text of
        // its source.
        Assert.NotEqual(document.Id, prototype.DocumentId);
        Assert.Equal(document.Text, prototype.Text);
    }

    [Fact]
    public async Task A_request_for_a_document_that_does_not_exist_is_refused()
    {
        var document = await NewDemand();
        var smirnov = SignIn("smirnov");
        var service = _host.Get<DocumentRequestViewService>();

        // Only the document id is unknown here; the type id and profile are real, so the refusal
        // comes from the missing document.
        await Assert.ThrowsAsync<DocumentNotFoundException>(() => service.ExecuteAsync(
            new GetDetailsDocumentQueryViewDTO { DocumentId = Guid.NewGuid(), DocumentTypeId = document.Type!.Id, ProfileId = smirnov.ProfileId }, CancellationToken.None));
    }

    /// <summary>
    /// A query type for which no handler is registered.
    /// </summary>
    private class UnservedQueryViewDTO : QueryViewDTO;

    [Fact]
    public async Task The_user_view_service_refuses_a_request_that_no_handler_serves()
    {
        SignIn("petrova");
        var service = _host.Get<UserViewService>();

        // A plain sign-in leaves no impersonation mode set.
        Assert.Null(service.GetImpersonationMode());
        var error = await Assert.ThrowsAsync<InvalidOperationException>(() => service.ExecuteQuery(new UnservedQueryViewDTO(), CancellationToken.None));
        // The error message names the query type that found no handler.
        Assert.Contains(nameof(UnservedQueryViewDTO), error.Message);
    }

    [Fact]
    public async Task The_ratifier_is_offered_among_the_receivers_supervisors_only()
    {
        SignIn("sidorov");
        // With RatifierIsSupervisorOfReceivers set, the ratifier must be a supervisor of the given
        // receivers.
        var query = new DocumentRatifierAutocompleteQuery(new ApprovementConfiguration { RatifierIsSupervisorOfReceivers = true })
        {
            ReceiversIds = [Employee("petrova").MainAppointment.Id],
            Term = ""
        };

        var result = await query.Execute(CancellationToken.None);

        // Only items marked available are counted, so the final check concerns availability, not
        // whether the appointment is listed.
        var available = result.Items.Cast<AutocompleteItem<object>>().Where(x => x.IsAvailable).Select(x => ((AppointmentViewDTO)x.Value).Id);
        Assert.Contains(Employee("ivanov").MainAppointment.Id, available);
        Assert.DoesNotContain(Employee("sidorov").MainAppointment.Id, available);
    }

    [Fact]
    public async Task The_author_cannot_send_to_himself_nor_to_one_who_is_no_chief()
    {
        SignIn("ivanov");

        var result = await new DocumentReceiverAutocompleteQuery { Term = "" }.Execute(CancellationToken.None);

        // Items are keyed by appointment id; OfType skips items of other types, and a duplicate id
        // would make ToDictionary throw.
        var items = result.Items.OfType<AutocompleteItem<object>>().ToDictionary(x => ((AppointmentViewDTO)x.Value).Id);
        Assert.Equal("Нельзя отправить самому себе", items[Employee("ivanov").MainAppointment.Id].Comment);
        // The tuple checks the availability flag and the comment in one assertion.
        Assert.Equal((false, "Не является начальником"), (items[Employee("sidorov").MainAppointment.Id].IsAvailable, items[Employee("sidorov").MainAppointment.Id].Comment));
    }

    [Fact]
    public async Task A_controller_is_a_top_manager_or_a_supervisor_of_every_implementor()
    {
        SignIn("petrova");
        var query = new DocumentImplementorControllerAutocompleteQuery { ImplementorsIds = [Employee("sidorov").MainAppointment.Id], Term = "" };

        var result = await query.Execute(CancellationToken.None);

        var items = result.Items.OfType<AutocompleteItem<object>>().ToDictionary(x => ((AppointmentViewDTO)x.Value).Id);
        Assert.True(items[Employee("ivanov").MainAppointment.Id].IsAvailable);
        // Unlike the ratifier case, this appointment must be missing from the list altogether, not
        // merely unavailable.
        Assert.DoesNotContain(Employee("smirnov").MainAppointment.Id, items.Keys);
    }
}
