/*
 * Runs the section and saved-query commands through the user's view and checks each result by
 * reading it back with the section and search-query queries. Every request is first stamped with
 * the caller's profile, so the same command gives different results for different users. A new
 * query always starts from the create draft that the settings query returns. Its id is taken from
 * that draft, not from the command's result. One test follows a query through create, update and
 * remove. Another edits the "all" section, and the last checks that foreign, unknown and duplicate
 * ids are refused.
 */
using Demands.Application.View;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.SearchQuery;
using Demands.Application.View.DTO.Command.Sections;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Search;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Application.View.DTO.Search;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Search;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;

namespace Demands.Tests.Search;

/// <summary>
/// The section and saved query commands as the user's view runs them (UserViewService.ExecuteCommand
/// by request name) through the composition root, read back through the section queries. The
/// people are those of example/orgstructure.json.
/// </summary>
[Collection("Service locator")]
public class SectionCommandTests : IDisposable
{
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    private User SignIn(string login) => _host.SignIn(login);

    /// <summary>
    /// The caller's profile overwrites whatever ProfileId the query carried, so one DTO sent for
    /// two users runs under each user in turn.
    /// </summary>
    private Task<object> Query(QueryViewDTO query, User user)
    {
        query.ProfileId = user.ProfileId;
        return _host.Get<UserViewService>().ExecuteQuery(query, CancellationToken.None);
    }

    private Task<object> Command(CommandViewDTO command, User user)
    {
        command.ProfileId = user.ProfileId;
        return _host.Get<UserViewService>().ExecuteCommand(command, CancellationToken.None);
    }

    /// <summary>
    /// Builds a token of the year definition whose Id and Text are both the given year, so "2026"
    /// is both searched and shown as 2026.
    /// </summary>
    private TokenViewDTO Year(string year) => new()
        { Id = year, Definition = new TokenDefinitionViewDTO { Name = _host.Get<TokenDefinitionProvider>().Year.Name }, Text = year };

    /// <summary>
    /// Fills the create draft from the settings with the name and one 2026 year token, runs it, and
    /// returns the id the draft already carried.
    /// </summary>
    private async Task<Guid> CreateQuery(User user, string name)
    {
        var settings = (SearchQuerySettingsViewDTO)await Query(new GetSearchQuerySettingsQueryViewDTO(), user);
        var create = settings.CreateSearchQueryCommand!;
        create.Name = name;
        create.Tokens = [Year("2026")];
        await Command(create, user);
        return create.SearchQueryId;
    }

    private async Task<SearchQueryViewDTO> Read(Guid id, User user) =>
        (SearchQueryViewDTO)await Query(new GetSearchQueryQueryViewDTO { SearchQueryId = id }, user);

    [Fact]
    public async Task A_query_created_from_the_settings_draft_is_read_back_then_updated_and_removed()
    {
        var smirnov = SignIn("smirnov");

        // The name is given with spaces around it and read back as "Сверки", so the assertion
        // checks that the name is trimmed.
        var id = await CreateQuery(smirnov, " Сверки ");
        var created = await Read(id, smirnov);
        Assert.Equal(("Сверки", "2026"), (created.Name, Assert.Single(created.Tokens).Text));

        // The same settings object supplies both the update draft and the remove draft, so
        // settings are fetched only once.
        var settings = (SearchQuerySettingsViewDTO)await Query(new GetSearchQuerySettingsQueryViewDTO(), smirnov);
        var update = settings.UpdateSearchQueryCommand!;
        (update.SearchQueryId, update.Name, update.Tokens) = (id, "Сверки прошлого года", [Year("2025")]);
        await Command(update, smirnov);
        var updated = await Read(id, smirnov);
        Assert.Equal(("Сверки прошлого года", "2025"), (updated.Name, Assert.Single(updated.Tokens).Text));

        var remove = settings.RemoveSearchQueryCommand!;
        remove.SearchQueryId = id;
        await Command(remove, smirnov);
        // Once the query is removed, reading it by id is refused with a ValidationException rather
        // than returning null.
        await Assert.ThrowsAsync<ValidationException>(() => Read(id, smirnov));
    }

    [Fact]
    public async Task A_section_edited_suggests_the_chosen_query_and_definition_to_its_owner_alone()
    {
        var smirnov = SignIn("smirnov");
        var queryId = await CreateQuery(smirnov, "Сверки");
        // The edit view of the "all" section lists every query the user may suggest, and here that
        // is only the query just created.
        var edit = (SectionEditViewDTO)await Query(new GetSectionForEditQueryViewDTO { SectionId = WellKnownSection.All.Id }, smirnov);

        // Suggests every listed query and only the first token definition, keeping the full lists
        // unchanged.
        await Command(new EditSectionCommandViewDTO
        {
            SectionId = edit.Id,
            SuggestedSearchQueries = edit.AllSearchQueries,
            AllSearchQueries = edit.AllSearchQueries,
            SuggestedTokenDefinitions = [edit.AllTokenDefinitions[0]],
            AllTokenDefinitions = edit.AllTokenDefinitions
        }, smirnov);

        var edited = (SectionEditViewDTO)await Query(new GetSectionForEditQueryViewDTO { SectionId = WellKnownSection.All.Id }, smirnov);
        // Expects exactly the one created query, because the user owns no other.
        Assert.Equal([queryId], edited.SuggestedSearchQueries.Select(x => x.Id!.Value));
        Assert.Equal([edit.AllTokenDefinitions[0].Name], edited.SuggestedTokenDefinitions.Select(x => x.Name));
        // Stored as his profile's, so the cache loads it again; кузнецова, his chief, sees his
        // documents but keeps her own section.
        var stored = Assert.Single(await _host.Get<ISectionDataService>().Get([smirnov.ProfileId]));
        Assert.Equal([queryId], stored.SuggestedSearchQueriesIds);
        var kuznetsova = SignIn("kuznetsova");
        var hers = (SectionEditViewDTO)await Query(new GetSectionForEditQueryViewDTO { SectionId = WellKnownSection.All.Id }, kuznetsova);
        Assert.Empty(hers.SuggestedSearchQueries);
    }

    [Fact]
    public async Task Another_users_query_unknown_ids_sections_and_definitions_are_refused()
    {
        var smirnov = SignIn("smirnov");
        var queryId = await CreateQuery(smirnov, "Сверки");
        var petrova = SignIn("petrova");

        // Updating or removing another user's query, removing an unknown id, and creating with an
        // id already taken are each refused.
        await Assert.ThrowsAsync<ValidationException>(() => Command(new UpdateSearchQueryCommandViewDTO { SearchQueryId = queryId, Name = "Чужой", Tokens = [] }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Command(new RemoveSearchQueryCommandViewDTO { SearchQueryId = queryId }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Command(new RemoveSearchQueryCommandViewDTO { SearchQueryId = Guid.NewGuid() }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Command(new CreateSearchQueryCommandViewDTO { SearchQueryId = queryId, Name = "Повтор", Tokens = [] }, petrova));
        // A section edit is refused if it suggests someone else's query, names a token definition
        // that does not exist, or targets an unknown section id.
        await Assert.ThrowsAsync<ValidationException>(() => Command(new EditSectionCommandViewDTO
            { SectionId = WellKnownSection.All.Id, SuggestedSearchQueries = [new SearchQueryViewDTO { Id = queryId }] }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Command(new EditSectionCommandViewDTO
            { SectionId = WellKnownSection.All.Id, SuggestedTokenDefinitions = [new TokenDefinitionViewDTO { Name = "Нет такого" }] }, petrova));
        await Assert.ThrowsAsync<ValidationException>(() => Command(new EditSectionCommandViewDTO { SectionId = Guid.NewGuid() }, petrova));

        // The owner signs in again before the read-back, and the unchanged name shows that none of
        // the refused commands touched his query.
        SignIn("smirnov");
        Assert.Equal("Сверки", (await Read(queryId, smirnov)).Name);
    }
}
