/*
 * Builds the default search sections for a profile. CreateDefault fills a fixed-size list with six
 * sections in a set order, and each section comes from its own private builder. Each builder
 * creates Tab objects with a content kind, a counter strategy, a sort definition and filter
 * tokens, then wraps them in a Section bound to the profile and its RealEmployee. Filter tokens
 * come from CreateUserStatusToken, which turns a DocumentUserStatus into a token through the
 * injected ITokenFactory and TokenDefinitionProvider. Both are stored once in the constructor and
 * read by every builder.
 */
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using System.Runtime.InteropServices;

namespace Demands.Services.Search;

/// <summary>
/// Фабрика для создания разделов.
/// </summary>
public class SectionFactory : ISectionFactory
{
    /// <summary>
    /// Фабрика создания токенов.
    /// </summary>
    protected readonly ITokenFactory TokenFactory;
    /// <summary>
    /// Провайдер определений токенов.
    /// </summary>
    protected readonly TokenDefinitionProvider TokenDefinitions;

    /// <summary>
    /// .ctor
    /// </summary>
    public SectionFactory(TokenDefinitionProvider tokenDefinitionProvider, ITokenFactory tokenFactory)
    {
        // Stored without null checks, so a null argument surfaces only later, as a
        // NullReferenceException when a builder reads TokenDefinitions or calls TokenFactory.
        TokenFactory = tokenFactory;
        TokenDefinitions = tokenDefinitionProvider;
    }

    /// <summary>
    /// Создаёт список разделов по умолчанию для заданного профиля.
    /// </summary>
    /// <param name="profile">Профиль, для которого создаётся список разделов.</param>
    /// <returns>Список разделов по умолчанию для указанного профиля.</returns>
    public virtual List<Section> CreateDefault(Profile profile)
    {
        // count must match the number of builder calls below: with fewer, the span writes would go
        // out of range, and with more, the trailing entries would stay null.
        const int count = 6;
        var res = new List<Section>(count);

        // SetCount makes the list report six null elements at once, so the span from AsSpan can be
        // written by index without Add calls. The span is only valid while the list is not
        // resized.
        CollectionsMarshal.SetCount(res, count);
        var span = CollectionsMarshal.AsSpan(res);
        // The order of assignment is the order of the returned sections: history, my documents,
        // implementation control, on sign, in work, all.
        var i = 0;
        span[i] = CreateProfileHistory(profile);
        i++;
        span[i] = CreateMy(profile);
        i++;
        span[i] = CreateImplementationControl(profile);
        i++;
        span[i] = CreateOnSign(profile);
        i++;
        span[i] = CreateInWork(profile);
        i++;
        // This last write lands at index 5, the sixth slot, which fills the list.
        span[i] = CreateAll(profile);

        return res;
    }

    /// <summary>
    /// History section with two Honey tabs. Only the unread tab has a Primary counter strategy, and
    /// it is registered as the section's primary counter tab.
    /// </summary>
    private Section CreateProfileHistory(Profile profile)
    {
        // A fixed GUID literal, so every profile gets a history tab with the same id; the unread
        // tab instead takes its id from WellKnownSection.ProfileHistory.
        var tab = new Tab
        {
            Id = new Guid("{34E39F88-050A-462E-899E-C12B90322401}"),
            Name = "История",
            Content = TabContent.Honey,
            CounterStrategy = TabCounterStrategy.No,
        };

        var unreadTab = new Tab
        {
            Id = WellKnownSection.ProfileHistory.UnreadHistoryTabId,
            Name = "Непрочитанные",
            Content = TabContent.Honey,
            CounterStrategy = TabCounterStrategy.Primary,
        };


        // The collection initializers add to the Tabs and PrimaryCounterTabs collections that
        // Section creates itself rather than assigning new ones, so unreadTab is the same instance
        // in both.
        var section = new Section
        {
            Id = WellKnownSection.ProfileHistory.Id,
            Name = "История",
            Profile = profile,
            Employee = profile.RealEmployee,
            Tabs = { tab, unreadTab },
            PrimaryCounterTabs = { unreadTab },
        };

        return section;
    }

    /// <summary>
    /// My documents section. The sent and tracked tabs sort by the number title, while the edit tab
    /// sorts by the last edit time value and is the only one here with a Primary counter strategy.
    /// No counter tab collections are filled for this section.
    /// </summary>
    private Section CreateMy(Profile profile)
    {
        var tab = new Tab
        {
            Id = new Guid("{803A9A50-682C-4D65-8EE6-7511082371C9}"),
            Name = "Отправленные",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.No,
            SortTokenDefinition = TokenDefinitions.Number,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Title,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.MySent) },
        };

        var redactTab = new Tab
        {
            Id = new Guid("{B6266E06-8413-42F2-BDD8-0D7DEEE733E0}"),
            Name = "На редактировании",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.Primary,
            SortTokenDefinition = TokenDefinitions.LastEditTime,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Value,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.OnEdit) },
        };

        var watchTab = new Tab
        {
            Id = new Guid("{C509C63E-F643-4CDE-8033-99014FCA3C2C}"),
            Name = "Отслеживаемые",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.No,
            SortTokenDefinition = TokenDefinitions.Number,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Title,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.MyFired) },
        };


        // The section id is a GUID literal here, unlike the history, implementation control, on
        // sign, in work and all sections, which take theirs from WellKnownSection.
        var section = new Section
        {
            Id = new Guid("{9AEDE6D7-C3C1-46DD-89D7-A96BEBD47CE1}"),
            Name = "Мои документы",
            Profile = profile,
            Employee = profile.RealEmployee,
            Tabs = { tab, redactTab, watchTab },
        };

        return section;
    }

    /// <summary>
    /// Both tabs hold Tasks content and have no counter. Open tasks sort by the number title;
    /// finished ones sort by the last implementation time value.
    /// </summary>
    private Section CreateImplementationControl(Profile profile)
    {
        var tasksTab = new Tab
        {
            Id = WellKnownSection.ImplementationControl.TasksTabId,
            Name = "Задачи",
            Content = TabContent.Tasks,
            CounterStrategy = TabCounterStrategy.No,
            SortTokenDefinition = TokenDefinitions.Number,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Title,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.Composition) },
        };

        var implementedTasksTab = new Tab
        {
            Id = WellKnownSection.ImplementationControl.ImplementedTasksTabId,
            Name = "Завершённые",
            Content = TabContent.Tasks,
            CounterStrategy = TabCounterStrategy.No,
            SortTokenDefinition = TokenDefinitions.LastImplementationTime,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Value,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.ImplementationControlFinished) },
        };

        var section = new Section
        {
            Id = WellKnownSection.ImplementationControl.Id,
            Name = "Контроль исполнения",
            Profile = profile,
            Employee = profile.RealEmployee,
            Tabs = { tasksTab, implementedTasksTab },
        };

        return section;
    }

    /// <summary>
    /// On-sign section with four tabs. waitTab and delTab feed the primary and secondary counters
    /// respectively, while ordersTab has a Primary strategy but is in neither counter collection.
    /// </summary>
    private Section CreateOnSign(Profile profile)
    {
        var waitTab = new Tab
        {
            Id = new Guid("{7141CF13-543E-4364-8251-2B1DEBC24B82}"),
            Name = "На подписи",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.Primary,
            SortTokenDefinition = TokenDefinitions.LastApprovementDeliveryTime,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Value,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.OnSign) },
        };

        var delTab = new Tab
        {
            Id = new Guid("{9D9EBE57-CA47-493D-BCBF-6E889C717213}"),
            Name = "Делегированные",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.Primary,
            SortTokenDefinition = TokenDefinitions.LastApprovementDelegationTime,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Value,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.SignDelegate) },
        };

        // Uses the same OnSign status token and the same sort as waitTab, plus the factory's
        // OrdersAndDirectivesToken as a second token.
        var ordersTab = new Tab
        {
            Id = new Guid("{CE4F389F-B7E2-4A1A-A2F6-737E7EC5CAF5}"),
            Name = "Приказы",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.Primary,
            SortTokenDefinition = TokenDefinitions.LastApprovementDeliveryTime,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Value,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.OnSign), TokenFactory.OrdersAndDirectivesToken },
        };

        // CounterStrategy is not set here, so this tab keeps whatever default Tab gives it.
        var approvedTab = new Tab
        {
            Id = new Guid("{9345FEBE-B415-4B0E-8FF9-BCE5686BB4A6}"),
            Name = "Рассмотренные",
            Content = TabContent.Documents,
            SortTokenDefinition = TokenDefinitions.LastApprovementTime,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Value,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.OnApproveOrSendCard) },
        };

        // Built as a separate list and assigned to Tabs, which replaces the section's collection
        // instead of adding to it as the other builders do.
        var tabs = new List<Tab>
        {
            waitTab,
            delTab,
            ordersTab,
            approvedTab,
        };

        var section = new Section
        {
            Id = WellKnownSection.OnSign.Id,
            Name = "На рассмотрении",
            Profile = profile,
            Employee = profile.RealEmployee,
            Tabs = tabs,
            PrimaryCounterTabs = { waitTab },
            SecondaryCounterTabs = { delTab },
        };

        return section;
    }

    /// <summary>
    /// In-work section. workTab is the primary counter, the delegated and unassigned tabs are
    /// secondary counters, and doneTab has no counter.
    /// </summary>
    private Section CreateInWork(Profile profile)
    {
        var workTab = new Tab
        {
            Id = new Guid("{E17A3111-680A-4B75-9DCD-BE3A7687E236}"),
            Name = "В работе",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.Primary,
            SortTokenDefinition = TokenDefinitions.LastImplementationDeliveryTime,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Value,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.InWork) },
        };

        var delegatedTab = new Tab
        {
            Id = new Guid("{937E2BB6-D717-4C39-A6AC-019BD55A65C8}"),
            Name = "Делегированные",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.Primary,
            SortTokenDefinition = TokenDefinitions.LastImplementationDelegationTime,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Value,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.WorkDelegate) },
        };

        // Unassigned documents sort by the number title, unlike the other Primary tabs in this
        // section, which sort by a time value.
        var noResolutionTab = new Tab
        {
            Id = new Guid("{61BAD0A5-F6E7-4654-AE95-D43FAFC79300}"),
            Name = "Неназначенные",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.Primary,
            SortTokenDefinition = TokenDefinitions.Number,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Title,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.WithoutResolution) },
        };

        // This tab sorts by last implementation time but uses the Title sort field: a document is
        // placed by the implementation time the query asks for, else by its first one. The other
        // time-sorted tabs use Value and place a document by its latest time.
        var doneTab = new Tab
        {
            Id = new Guid("{179F6914-BAB8-468E-802E-D3A714CC681C}"),
            Name = "Завершённые",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.No,
            SortTokenDefinition = TokenDefinitions.LastImplementationTime,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Title,
            Tokens = { CreateUserStatusToken(DocumentUserStatus.Done) },
        };

        var section = new Section
        {
            Id = WellKnownSection.InWork.Id,
            Name = "В работе",
            Profile = profile,
            Employee = profile.RealEmployee,
            Tabs = { workTab, delegatedTab, noResolutionTab, doneTab },
            PrimaryCounterTabs = { workTab },
            SecondaryCounterTabs = { delegatedTab, noResolutionTab },
        };

        return section;
    }

    /// <summary>
    /// Catch-all section. Its single tab has no Tokens, so no user status filter is attached, and
    /// it sorts by the number title, newest first.
    /// </summary>
    private Section CreateAll(Profile profile)
    {
        var allDocumentsTab = new Tab
        {
            Id = WellKnownSection.All.AllDocumentsTabId,
            Name = "Все документы",
            Content = TabContent.Documents,
            CounterStrategy = TabCounterStrategy.No,
            SortTokenDefinition = TokenDefinitions.Number,
            SortDirection = SortDirection.Descending,
            SortField = TokenSortField.Title,
        };

        var section = new Section
        {
            Id = WellKnownSection.All.Id,
            Name = "Все документы",
            Profile = profile,
            Employee = profile.RealEmployee,
            Tabs = { allDocumentsTab },
        };

        return section;
    }

    /// <summary>
    /// Создаёт токен пользовательского статуса документа.
    /// </summary>
    /// <param name="status">Пользовательский статус документа.</param>
    /// <returns>Токен пользовательского статуса документа.</returns>
    protected Token CreateUserStatusToken(DocumentUserStatus status)
    {
        // Passes the factory the DocumentUserStatus definition, the status value, a false flag,
        // and the status's display name from EnumExtension. Every status tab in the builders above
        // gets its filter through this call.
        return TokenFactory.Create<DocumentUserStatus>(TokenDefinitions.DocumentUserStatus, status, false, EnumExtension.GetDisplayName(status));
    }
}
