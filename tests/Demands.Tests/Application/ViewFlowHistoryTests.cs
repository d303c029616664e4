using Demands.Application.View;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Command.Tags;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.Public.Api;
using Demands.DTO.Discussion;
using Demands.Application.View.DTO.User;
using Demands.Core.Data.Interfaces;
using Demands.Services.Search;
using Demands.Tests.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

/// <summary>
/// A memo's steps as its people read them on their screens: the activity texts of their profile
/// history and of the document's history, the note on the document, and the counters of their
/// sections, which follow each step once the sections are loaded. The people are those of
/// example/orgstructure.json: Смирнов writes to Петрова through his chief Кузнецова.
/// </summary>
[Collection("Service locator")]
public class ViewFlowHistoryTests : ViewFlow
{
    /// <summary>
    /// The texts of the user's whole profile history, newest first, as the history section's tab
    /// of his view reads them through UserViewService.
    /// </summary>
    private Task<List<string?>> History(string login) => Operation(login, async (scope, user) =>
    {
        var users = scope.GetRequiredService<UserViewService>();
        var tab = (await users.Get(CancellationToken.None)).AggregatedProfiles.Single(x => x.Id == user.AggregatedProfile.Id).Sections
            .Single(x => x.Id == WellKnownSection.ProfileHistory.Id).Tabs.Single(x => x.Id != WellKnownSection.ProfileHistory.UnreadHistoryTabId);
        var items = (List<ProfileHistoryItemViewDTO>)await users.ExecuteQuery(new GetProfileHistoryQueryViewDTO { ProfileId = user.ProfileId, TabId = tab.Id }, CancellationToken.None);
        return items.Select(x => x.SubTitle).ToList();
    });

    private Task<int?> OnSignCounter(string login) => Operation(login, async (scope, user) =>
        (await scope.GetRequiredService<UserViewService>().Get(CancellationToken.None)).AggregatedProfiles.Single(x => x.Id == user.AggregatedProfile.Id).Sections
            .Single(x => x.Id == WellKnownSection.OnSign.Id).Tabs.Single(x => x.Name == "На подписи").Counter);

    [Fact]
    public async Task Each_history_item_and_each_step_of_the_document_carries_its_text_for_the_reader()
    {
        var id = await Sent();
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);

        Assert.Equal(["Кузнецова Е.В. согласовала документ.", "Вы отправили документ на согласование"], await History("smirnov"));
        Assert.Equal("Документ поступил на согласование от Смирнова Д.О.", (await History("kuznetsova")).Last());
        var steps = (List<DocumentHistoryItemViewDTO>)await Operation("smirnov", (scope, user) => scope.GetRequiredService<DocumentRequestViewService>()
            .ExecuteAsync(new DocumentHistoryQueryViewDTO { DocumentId = id, DocumentTypeId = DemandType, ProfileId = user.ProfileId }, CancellationToken.None));
        Assert.Equal(["Вы отредактировали документ", "Вы отправили документ на согласование", "Кузнецова Е.В. согласовала документ."], steps.Take(3).Select(x => x.SubTitle));
    }

    /// <summary>
    /// The memo accepted, Петрова's task «Закупить бумагу» for Сидоров checked by the verifier, and
    /// both implemented.
    /// </summary>
    private async Task<Guid> Implemented(Guid verifier)
    {
        var id = await Sent();
        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", id);
        await Offered<AcceptDocumentCommandViewDTO>("petrova", id);
        await Offered<AddImplementationDocumentCommandViewDTO>("petrova", id, x => x.ImplementationTasks =
            [new() { Title = "Закупить бумагу", Text = "10 пачек", Deadline = new DateTime(2027, 1, 20), Verifier = A(verifier), Implementors = [new() { Appointment = A(Sidorov) }] }]);
        await Offered<ImplementDocumentCommandViewDTO>("petrova", id);
        await Offered<ImplementDocumentCommandViewDTO>("sidorov", id);
        return id;
    }

    [Fact]
    public async Task The_verifier_is_told_the_task_came_to_verification_and_the_author_not_that_it_came_to_implementation()
    {
        var id = await Implemented(Ivanov);

        Assert.Equal("Документ поступил на проверку от Сидоров А.П.", (await History("ivanov")).First());
        Assert.Equal("Документ поступил на проверку от Сидоров А.П.", (await Details("ivanov", id)).NoteSticker.Text);
        Assert.Contains("Петрова М.С. направила вам документ на исполнение", await History("sidorov"));
        Assert.DoesNotContain(await History("smirnov"), x => x!.Contains("поступил на исполнение"));
        Assert.DoesNotContain("поступил на исполнение", (await Details("smirnov", id)).NoteSticker?.Text ?? "");
    }

    [Fact]
    public async Task The_verifier_who_approved_the_memo_is_told_once_that_the_task_came_to_verification()
    {
        await Implemented(Kuznetsova);

        var history = await History("kuznetsova");
        Assert.Single(history, x => x == "Документ поступил на проверку от Сидоров А.П.");
        Assert.Contains("Сидоров А.П. поставил отметку об исполнении.", history);
    }

    [Fact]
    public async Task The_counter_of_documents_to_sign_follows_the_documents_once_the_sections_are_loaded()
    {
        Assert.Null(await OnSignCounter("kuznetsova"));

        var first = await Sent();
        await Sent();
        Assert.Equal(2, await OnSignCounter("kuznetsova"));

        await Offered<AcceptDocumentCommandViewDTO>("kuznetsova", first);
        Assert.Equal(1, await OnSignCounter("kuznetsova"));
    }

    [Fact]
    public async Task The_counter_first_loaded_before_the_index_took_a_memo_in_follows_it_once_taken_in()
    {
        await Sent();
        var second = await Sent();
        var engine = _host.Get<ISearchEngine>();
        await ServicesHost.JobsRun();

        // Her sections first loaded while the index has not taken the second memo in.
        await engine.Delete(second);
        Assert.Equal(1, await OnSignCounter("kuznetsova"));
        await Operation("ivanov", async (scope, _) => { await scope.GetRequiredService<AdminViewService>().UpdateSearchIndexAsync(second); return second; });

        Assert.Equal(2, await ServicesHost.Indexed(() => OnSignCounter("kuznetsova"), x => x == 2));
    }

    /// <summary>
    /// Her sections loaded while the index has not taken three memos in: the second counts once a
    /// discussion message changes it, the third once Смирнов takes his tag off it, the fourth once he
    /// puts one on it, each before the index takes the change in.
    /// </summary>
    [Fact]
    public async Task The_counter_first_loaded_before_the_index_took_memos_in_follows_a_discussion_message_and_tags()
    {
        await Sent();
        var (second, third, fourth) = (await Sent(), await Sent(), await Sent());
        var engine = _host.Get<ISearchEngine>();
        var profile = await Operation("smirnov", (_, user) => Task.FromResult(user.ProfileId));
        Task<object> Smirnov(CommandViewDTO command) => Operation("smirnov", (scope, _) => scope.GetRequiredService<UserViewService>().ExecuteCommand(command, CancellationToken.None));
        var tag = Assert.Single(((DocumentTagsViewDTO)await Smirnov(new AddTagCommandViewDTO { DocumentId = third, Text = "Сверка", ProfileId = profile })).Values);
        await ServicesHost.JobsRun();
        await Task.WhenAll(engine.Delete(second), engine.Delete(third), engine.Delete(fourth));
        Assert.Equal(1, await OnSignCounter("kuznetsova"));

        await Operation("smirnov", (scope, _) => scope.GetRequiredService<IDiscussionApiService>().Send(new SendDiscussionMessageApiDTO { DocumentId = second, Text = "Акт во вложении" }));
        Assert.Equal(2, await OnSignCounter("kuznetsova"));
        await Smirnov(new RemoveTagCommandViewDTO { DocumentId = third, TagId = tag.Id, ProfileId = profile });
        Assert.Equal(3, await OnSignCounter("kuznetsova"));
        await Smirnov(new AddTagCommandViewDTO { DocumentId = fourth, Text = "Сверка", ProfileId = profile });
        Assert.Equal(4, await OnSignCounter("kuznetsova"));
    }
}
