using Demands.Application.View;
using Demands.Core.Configurations;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Jobs;
using Demands.Services.Search;
using Demands.Tests.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Search;

/// <summary>
/// Search through the composition root over the example's org data: a document indexed by the
/// search engine is found for its holders, by its tokens and by the per-user statuses of the
/// section tabs.
/// </summary>
[Collection("Service locator")]
public class DocumentSearchTests : IDisposable
{
    private static readonly Guid PetrovaAppointment = Guid.Parse("40000000-0000-0000-0000-000000000002");
    private static readonly Guid SmirnovAppointment = Guid.Parse("40000000-0000-0000-0000-000000000006");
    private static readonly Guid VolkovaAppointment = Guid.Parse("40000000-0000-0000-0000-000000000007");

    private readonly string _mailDirectory = Path.Combine(Path.GetTempPath(), "demands-mail-" + Guid.NewGuid());
    private readonly ServicesHost _host;

    public DocumentSearchTests()
    {
        _host = new ServicesHost(x => x.AddSingleton(new EmailConfiguration { From = "demands@romashka.ru", PickupDirectoryLocation = _mailDirectory }));
    }

    public void Dispose()
    {
        _host.Dispose();
        if (Directory.Exists(_mailDirectory))
        {
            Directory.Delete(_mailDirectory, true);
        }
    }

    private T Get<T>() where T : notnull => _host.Get<T>();

    private Profile Personal(Guid appointmentId) => Profile.CreatePersonal(Get<IAppointmentService>().Get(appointmentId));

    private TokenDefinitionProvider Definitions => Get<TokenDefinitionProvider>();

    /// <summary>
    /// Written by Smirnov, on Petrova's signature now.
    /// </summary>
    private async Task<Document> IndexDocument(DocumentType type)
    {
        var document = new Document
        {
            Type = type,
            Title = "Поставка бумаги",
            State = DocumentState.Approving,
            CreateDate = new DateTime(2026, 3, 5),
            AuthorProfile = Personal(SmirnovAppointment)
        };
        document.AddApprovementSlot(Get<IAppointmentService>().Get(PetrovaAppointment), "Согласующий", 1).ApprovementState = ApprovementState.Started;
        await Get<ISearchEngine>().Update(new DocumentDetails(document));
        return document;
    }

    [Fact]
    public async Task Indexed_document_is_found_by_its_tokens_for_its_holders_only()
    {
        var type = new DocumentType { Name = "Служебная записка" };
        var document = await IndexDocument(type);
        var search = Get<DocumentSearchService>();
        var tokens = Get<ITokenFactory>();
        var query = new List<Token> { tokens.Create(Definitions.DocumentType, type.Id) };
        query.AddRange(tokens.CreateTextTokens("бумаги"));

        async Task<List<Guid>> Find(Guid appointmentId) =>
            (await search.Search(new SearchOptions(Personal(appointmentId).GetHolders(), query, Definitions.Number, SortDirection.Descending, TokenSortField.Id)))
            .Select(x => x.Id).ToList();

        Assert.Equal([document.Id], await Find(SmirnovAppointment));
        Assert.Equal([document.Id], await Find(PetrovaAppointment));
        Assert.Empty(await Find(VolkovaAppointment));
        Assert.Equal(0, await search.Count(Personal(PetrovaAppointment).GetHolders(), [tokens.CreateTextTokens("бумаги")[0], tokens.Create(Definitions.DocumentType, type.Id, isNegative: true)], default));
    }

    [Fact]
    public async Task Section_tabs_count_the_document_by_the_status_of_each_holder()
    {
        await IndexDocument(new DocumentType { Name = "Служебная записка" });
        var search = Get<DocumentSearchService>();

        Task<int> Count(Guid appointmentId, Guid sectionId, string tabName)
        {
            var profile = Personal(appointmentId);
            var tab = Get<ISectionFactory>().CreateDefault(profile).Single(x => x.Id == sectionId).Tabs.Single(x => x.Name == tabName);
            return search.Count(profile.GetHolders(), tab.Tokens, default);
        }

        Assert.Equal(1, await Count(PetrovaAppointment, WellKnownSection.OnSign.Id, "На подписи"));
        Assert.Equal(0, await Count(SmirnovAppointment, WellKnownSection.OnSign.Id, "На подписи"));
        Assert.Equal(1, await Count(SmirnovAppointment, Guid.Parse("9AEDE6D7-C3C1-46DD-89D7-A96BEBD47CE1"), "Отправленные"));
        Assert.Equal(0, await Count(PetrovaAppointment, Guid.Parse("9AEDE6D7-C3C1-46DD-89D7-A96BEBD47CE1"), "Отправленные"));
        Assert.Equal(1, await Count(PetrovaAppointment, WellKnownSection.All.Id, "Все документы"));
        var suggested = await Get<ISearchEngine>().GetSuggestedTokens(Personal(PetrovaAppointment).GetHolders(), [], [Definitions.DocumentUserStatus], 10);
        Assert.Equal([(long)DocumentUserStatus.OnSign], suggested.Single().Tokens.Select(x => x.Id));
    }

    [Fact]
    public async Task Tokens_job_run_by_the_job_server_takes_a_document_no_longer_stored_out_of_the_index()
    {
        var document = await IndexDocument(new DocumentType { Name = "Служебная записка" });
        var holders = Personal(PetrovaAppointment).GetHolders();
        var search = Get<DocumentSearchService>();

        PendingJobs.AddDocumentTokensChangedJob(document);
        await Get<IJobService>().SchedulePendingJobs();

        var deadline = DateTime.UtcNow.AddSeconds(30);
        while (await search.Count(holders, [], default) > 0 && DateTime.UtcNow < deadline)
        {
            await Task.Delay(100);
        }

        Assert.Equal(0, await search.Count(holders, [], default));
    }

    [Fact]
    public async Task Admin_mail_check_sends_a_test_message()
    {
        await Get<AdminViewService>().CheckEmailAsync("petrova@romashka.ru");

        var mail = await File.ReadAllTextAsync(Assert.Single(Directory.GetFiles(_mailDirectory)));
        Assert.Contains("petrova@romashka.ru", mail);
    }
}
