/*
 * Builds the real container from the composition root's module, with test settings layered over
 * the base configuration, and checks the services it joins. These are the contractor catalog read
 * from a JSON file, mail written to a pickup directory and the tags a profile sees, and, through
 * ServicesHost, type search, profile creation, search token types and the document view service's
 * not-found errors. Some tests construct ContractorCatalogService and EmailService directly from
 * their settings objects, without the container. Every temp directory gets a unique name, so no
 * two tests share files.
 */
using Demands.Application.Public.Api;
using Demands.Application.Public.View;
using Demands.Application.View;
using Demands.Core.Model.Documents;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Demands.Core.Model;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Profiles;
using Demands.Infrastructure;
using Demands.Services;
using Demands.Services.OrgStructure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

/// <summary>
/// 001's services as the composition root joins them: the public API and view services, the
/// contractors' catalog, e-mail, the tags a profile sees.
/// </summary>
[Collection("Service locator")]
public class PublicServicesTests
{
    /// <summary>
    /// Settings added after the base configuration override keys of the same name; the module
    /// registers everything into a plain ServiceCollection, and the caller disposes the provider.
    /// </summary>
    private static ServiceProvider Provider(Dictionary<string, string> settings)
    {
        var configuration = new ConfigurationBuilder()
            .AddConfiguration(CompositionRootTests.Configuration())
            .AddInMemoryCollection(settings)
            .Build();
        var services = new ServiceCollection();
        new DemandsModule(configuration).RegisterServices(services);
        return services.BuildServiceProvider();
    }

    private static string TempDirectory()
    {
        // The GUID in "N" format keeps each directory unique across calls and runs.
        var path = Path.Combine(Path.GetTempPath(), "demands-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>
    /// New ids on each run; they are written into the file and used to look entries up.
    /// </summary>
    private static readonly Guid RomashkaId = Guid.NewGuid();
    private static readonly Guid ButtercupId = Guid.NewGuid();
    private static readonly Guid FieldId = Guid.NewGuid();

    /// <summary>
    /// In the $$ raw string, single braces stay JSON and double braces interpolate; two of the
    /// three names share a stem for the search test.
    /// </summary>
    private static string ContractorsFile()
    {
        var path = Path.Combine(TempDirectory(), "contractors.json");
        File.WriteAllText(path, $$"""
            [
              { "id": "{{RomashkaId}}", "name": "ООО Ромашка", "shortName": "Ромашка", "address": { "locality": "Тверь" } },
              { "id": "{{ButtercupId}}", "name": "АО Лютик", "shortName": "Лютик", "address": { "locality": "Тула" } },
              { "id": "{{FieldId}}", "name": "Ромашковое поле", "shortName": "РП", "address": { "locality": "Тверь" } }
            ]
            """);
        return path;
    }

    [Fact]
    public void Contractors_come_from_the_configured_file_best_match_first()
    {
        using var provider = Provider(new() { ["Contractor:FakeContractorsJSONFilePath"] = ContractorsFile() });
        var catalog = provider.GetRequiredService<ICatalogService<Contractor>>();

        Assert.Equal("АО Лютик", catalog.Get(ButtercupId).Name);
        Assert.Null(catalog.Get(Guid.NewGuid()));
        // Only the two names containing the query come back, in the order asserted here; the third
        // entry is left out.
        Assert.Equal(["Ромашковое поле", "ООО Ромашка"], catalog.Search("Ромашк", 10).Select(x => x.Name));
        // An empty query matches every entry, and the limit of 1 cuts the result to one.
        Assert.Single(catalog.Search("", 1));
    }

    [Fact]
    public void A_contractor_is_new_or_edited_unless_the_catalog_holds_it_unchanged()
    {
        var file = ContractorsFile();
        var catalog = new ContractorCatalogService(new() { FakeContractorsJSONFilePath = file });
        // Read through a second service instance from the same file, so the copy is a separate
        // object with equal values.
        var copy = new ContractorCatalogService(new() { FakeContractorsJSONFilePath = file }).Get(RomashkaId);

        // Unchanged values count as neither new nor edited; a rename, or an unknown id even with a
        // known name, counts as new or edited.
        Assert.False(catalog.IsNewOrEdited(copy));
        copy.Name = "ООО Ромашка-2";
        Assert.True(catalog.IsNewOrEdited(copy));
        Assert.True(catalog.IsNewOrEdited(new Contractor(Guid.NewGuid()) { Name = "ООО Ромашка" }));
        // Without a file path the catalog is empty.
        Assert.Empty(new ContractorCatalogService(new()).Search("", 10));
    }

    [Fact]
    public async Task Mail_is_written_into_the_configured_pickup_directory()
    {
        var pickup = TempDirectory();
        // The sender and the pickup directory come from configuration keys under Email.
        using var provider = Provider(new()
        {
            ["Email:From"] = "demands@romashka.ru",
            ["Email:PickupDirectoryLocation"] = pickup
        });

        await provider.GetRequiredService<IEmailService>().SendMailAsync("sidorov@romashka.ru", "Тест почты", "Это тестовое сообщение");

        // Exactly one .eml file is written, and it has the To and From headers.
        var message = File.ReadAllText(Assert.Single(Directory.GetFiles(pickup, "*.eml")));
        Assert.Contains("To: sidorov@romashka.ru", message);
        Assert.Contains("From: demands@romashka.ru", message);
    }

    [Fact]
    public async Task Mail_settings_without_a_sender_are_refused()
    {
        // Settings with a host but no sender make sending throw ArgumentNullException.
        var service = new EmailService(new() { Host = "localhost" });

        await Assert.ThrowsAsync<ArgumentNullException>(() => service.SendMailAsync("sidorov@romashka.ru", "Тест", "Тело"));
    }

    [Fact]
    public async Task Mail_goes_only_to_the_white_list_when_there_is_one()
    {
        var pickup = TempDirectory();
        var service = new EmailService(new() { From = "demands@romashka.ru", PickupDirectoryLocation = pickup, WhiteList = ["ivanov@romashka.ru"] });

        await service.SendMailAsync("sidorov@romashka.ru", "Тест", "Тело");
        // This address differs from the white-listed one only in case, and only its message is
        // written.
        await service.SendMailAsync("IVANOV@romashka.ru", "Тест", "Тело");

        Assert.Single(Directory.GetFiles(pickup, "*.eml"));
    }

    [Fact]
    public void A_profile_sees_the_system_tags_and_its_employee_s_own()
    {
        using var provider = Provider(new());
        // Starts the module's background jobs on this provider; the returned handle is disposed at
        // the end of the test.
        using var jobs = DemandsModule.Start(provider);
        var employees = provider.GetRequiredService<DemandsOrganizationView>().DomainLoginEmployeeMap;
        // A personal profile on the employee's main appointment.
        var sidorov = Profile.CreatePersonal(employees["sidorov"].MainAppointment);
        var documentId = Guid.NewGuid();
        var details = new DocumentDetails
        {
            Id = documentId,
            Tags =
            [
                new() { Text = "Срочно", HolderType = HolderType.System, DocumentId = documentId },
                new() { Text = "Моё", HolderType = HolderType.Employee, HolderId = sidorov.Employee.Id, DocumentId = documentId },
                new() { Text = "Чужое", HolderType = HolderType.Employee, HolderId = employees["ivanov"].Id, DocumentId = documentId }
            ]
        };

        var tags = provider.GetRequiredService<ITagViewService>().GetTags(details, sidorov);

        // The employee's own tag is listed with the system tag, and another employee's tag is left
        // out; the assertion fixes this order.
        Assert.Equal(["Моё", "Срочно"], tags.Values.Select(x => x.Text));
        // Only the employee's own tag is editable.
        Assert.Equal([true, false], tags.Values.Select(x => x.CanEdit));
        Assert.Equal(documentId, tags.AddTagCommand.DocumentId);
        Assert.NotNull(tags.RemoveTagCommand);
        // With only a system tag present, no remove command is offered.
        Assert.Null(provider.GetRequiredService<ITagViewService>().GetTags(new DocumentDetails { Id = documentId, Tags = [details.Tags[0]] }, sidorov).RemoveTagCommand);
    }

    private static User SignIn(ServicesHost host, string login) => host.SignIn(login);

    [Fact]
    public void Document_types_are_found_by_a_part_of_their_name()
    {
        using var host = new ServicesHost();
        var service = host.Get<IDocumentTypeApiService>();

        Assert.Equal(["Служебная записка"], service.Search("ЗАПИСК").Select(x => x.Name));
        Assert.Equal(DemandTypeFactory<Document>.DocumentTypeId, service.Search("записка").Single().Id);
        // An empty query returns every type, at least three.
        Assert.True(service.Search("").Count >= 3);
    }

    [Fact]
    public void A_profile_of_each_kind_is_built_for_an_employee_on_an_appointment()
    {
        using var host = new ServicesHost();
        var employees = host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap;
        var (ivanov, sidorov) = (employees["ivanov"], employees["sidorov"]);
        var service = host.Get<IProfileApiService>();

        // A substitute profile lets one employee act on another's appointment and records both
        // employees and the appointment.
        var substitute = service.CreateSubstitute(ivanov.Id, sidorov.MainAppointment.Id);

        Assert.Equal(ProfileType.Substitute, substitute.Type);
        Assert.Equal((ivanov.Id, sidorov.Id, sidorov.MainAppointment.Id), (substitute.RealEmployeeId, substitute.EmployeeId, substitute.AppointmentId));
        // Creating the same substitute again returns the same id, while an assistant for the same
        // pair gets a different one.
        Assert.Equal(substitute.Id, service.CreateSubstitute(ivanov.Id, sidorov.MainAppointment.Id).Id);
        Assert.NotEqual(substitute.Id, service.CreateAssistant(ivanov.Id, sidorov.MainAppointment.Id).Id);
        // An unknown employee id throws NotFoundException.
        Assert.Throws<NotFoundException>(() => service.CreatePersonal(Guid.NewGuid(), sidorov.MainAppointment.Id));
    }

    [Fact]
    public void The_api_names_the_token_types_it_searches_by()
    {
        using var host = new ServicesHost();

        var types = host.Get<IDocumentSearchApiService>().GetTokenTypes();

        Assert.NotEmpty(types);
        // Every token type has both a name and a display name.
        Assert.All(types, x => Assert.False(string.IsNullOrEmpty(x.Name) || string.IsNullOrEmpty(x.DisplayName)));
    }

    [Fact]
    public async Task The_document_view_service_refuses_what_it_cannot_find()
    {
        using var host = new ServicesHost();
        var user = SignIn(host, "sidorov");
        var service = host.Get<IDocumentViewService>();

        // An unknown number, an unknown document id and an unknown blank id each fail, the last
        // with EntityNotFoundException.
        await Assert.ThrowsAsync<DocumentNotFoundException>(() => service.GetDocumentId("2501.999"));
        await Assert.ThrowsAsync<DocumentNotFoundException>(() => service.GetOperationProfile(Guid.NewGuid()));
        await Assert.ThrowsAsync<EntityNotFoundException>(() => service.Blank(user.ProfileId, Guid.NewGuid()));
    }
}
