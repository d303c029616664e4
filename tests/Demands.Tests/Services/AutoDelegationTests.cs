/*
 * Checks that delegation rules kept in a custom field of an add-on's memo types are applied when
 * the receivers' approvement and implementation slots start, and that a published announcement is
 * pushed to each receiver. The constructor builds a host with the add-on module and a Channel that
 * captures every push. AtReceivers creates and fills a memo, sends it and has the chief accept it;
 * each test then runs further commands through Execute and inspects the document as reloaded. Each
 * add-on factory supplies a type id, and the converter provider registered for that id maps the
 * rule field name to a list converter, so the rules survive storage.
 */
using System.Collections.Concurrent;
using System.Reflection;
using Demands.Application;
using Demands.Core;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Push;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.DTO.Employee;
using Demands.Services;
using Demands.Services.Jobs.Push;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Converters;
using Demands.Tests.Engine;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Plugin.Module;
using Solo.Plugin.Module.DocumentFields;

namespace Demands.Tests.Services;

/// <summary>
/// Auto-delegation by rules as an add-on uses it: the add-on's memo types keep their rules in a
/// custom field (stored through the field converter of the add-on's domain module) and are driven
/// through the composition root's document service. Смирнов writes through his chief Кузнецова to
/// the receivers; people of example/orgstructure.json.
/// </summary>
[Collection("Service locator")]
public class AutoDelegationTests : IDisposable
{
    /// <summary>
    /// Appointment ids resolved through IAppointmentService. The test names treat SmirnovFormer as
    /// an inactive signer, so any rule that names it must be skipped.
    /// </summary>
    private static readonly Guid Ivanov = new("40000000-0000-0000-0000-000000000001");
    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Sidorov = new("40000000-0000-0000-0000-000000000003");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    private static readonly Guid SmirnovFormer = new("40000000-0000-0000-0000-000000000005");
    private static readonly Guid Smirnov = new("40000000-0000-0000-0000-000000000006");

    /// <summary>
    /// Collects every push the Channel receives. The announcement test polls this queue, so
    /// messages can arrive after the command that caused them has returned.
    /// </summary>
    private readonly ConcurrentQueue<PushMessageViewDTO> _sent = new();
    private readonly ServicesHost _host;

    /// <summary>
    /// Each test gets its own host. The add-on module registers its field converters, and the
    /// capturing Channel is registered as the IExternalNotificationService, so pushes are recorded
    /// and not delivered anywhere.
    /// </summary>
    public AutoDelegationTests() => _host = DocumentWorkflowTests.Host(services =>
    {
        new AddOnModule(CompositionRootTests.Configuration()).RegisterServices(services);
        services.AddSingleton<IExternalNotificationService>(new Channel(_sent));
    });

    private IDocumentService Documents => _host.Get<IDocumentService>();

    public void Dispose() => _host.Dispose();

    private Appointment Appointment(Guid id) => _host.Get<IAppointmentService>().Get(id);

    /// <summary>
    /// Runs the first blank the service offers for TCommand to the appointment's personal profile,
    /// then returns the document as stored after the command, not the instance passed in. First
    /// throws if the profile is offered no such command, which fails the test at that step.
    /// </summary>
    private async Task<Document> Execute<TCommand>(Document document, Guid appointmentId) where TCommand : IDocumentCommand
    {
        await Documents.ExecuteCommand(Documents.GetCommandsBlanksFor<TCommand>(document, Profile.CreatePersonal(Appointment(appointmentId))).First());
        return await Documents.GetDocument(document.Id);
    }

    /// <summary>
    /// The add-on's memo to Петрова and Иванов with its rules in the field, sent and accepted by the
    /// inner chief Кузнецова, so that the receivers' approvement starts.
    /// </summary>
    private async Task<Document> AtReceivers(Guid typeId, string field, object rules)
    {
        var author = Profile.CreatePersonal(Appointment(Smirnov));
        var type = _host.Get<IDocumentTypeProvider>().GetType(typeId);
        var document = await Documents.CreateNewDocument(type, author, Guid.NewGuid());
        // The type's create action must yield exactly one blank for the author, or Single throws.
        // The cast exposes the memo fields that are set next.
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        // Both receivers get the same Order, and the first test checks both of their slots right
        // after the chief's acceptance.
        create.Receivers = [new DocumentApprover { Appointment = Appointment(Petrova), Order = 1 }, new DocumentApprover { Appointment = Appointment(Ivanov), Order = 1 }];
        // The key must be the exact field name that the type's converter provider registers. Both
        // sides use nameof on the same interface member, so they stay in step.
        create.CustomFields[field] = rules;
        await Documents.ExecuteCommand(create);

        document = await Execute<SendToApprovementDocumentCommand>(await Documents.GetDocument(document.Id), Smirnov);
        // Guard: rules granted by Petrova and Ivanov must not act on the chief's slot, which
        // starts with no delegation.
        Assert.Empty(document.Approvement.Single(x => x.Owner.Id == Kuznetsova).Delegations);
        return await Execute<AcceptDocumentCommand>(document, Kuznetsova);
    }

    [Fact]
    public async Task The_granters_started_sign_is_delegated_by_the_documents_rule_and_an_inactive_signers_rule_is_skipped()
    {
        // Petrova's rule delegates to Sidorov. Ivanov's rule names SmirnovFormer, so Ivanov's slot
        // must stay undelegated, while both rules remain stored.
        var document = await AtReceivers(ApprovementAddOnFactory.Id, nameof(IAutoDelegateApprovement.ApprovementDelegationRules), new List<ApprovementDelegationRule>
        {
            new() { Granter = Appointment(Petrova), Appointment = Appointment(Sidorov) },
            new() { Granter = Appointment(Ivanov), Appointment = Appointment(SmirnovFormer) }
        });

        // Assert.Single fails on zero delegations and on several, so a rule applied twice is
        // caught too.
        var delegation = Assert.Single(document.Approvement.Single(x => x.Owner.Id == Petrova).Delegations);
        Assert.Equal((Sidorov, Petrova), (delegation.Signer.Id, delegation.Granter.Id));
        Assert.Empty(document.Approvement.Single(x => x.Owner.Id == Ivanov).Delegations);
        // Reads the raw stored data and rebuilds the model from it. This shows that the list
        // converter kept both rules in their original order, including the rule that was skipped.
        var stored = (IAutoDelegateApprovement)(await _host.Get<IDocumentDataService>().Get(document.Id)).FromDataDTO();
        Assert.Equal([Sidorov, SmirnovFormer], stored.ApprovementDelegationRules.Select(x => x.Appointment.Id));
    }

    [Fact]
    public async Task The_granters_started_task_gets_the_rules_responsibles_unless_the_rule_names_an_inactive_one()
    {
        // Implementation rules are built for a granter and may list several responsibles. Ivanov's
        // rule mixes Kuznetsova with SmirnovFormer, and the test expects no delegation at all
        // rather than a partial one.
        var document = await AtReceivers(ImplementationAddOnFactory.Id, nameof(IAutoDelegateImplementation.ImplementationDelegationRules), new List<ImplementationDelegationRule>
        {
            new(Appointment(Petrova)) { Appointments = [Appointment(Sidorov)] },
            new(Appointment(Ivanov)) { Appointments = [Appointment(Kuznetsova), Appointment(SmirnovFormer)] }
        });
        // The receivers' acceptances start their implementation slots, which is where these rules
        // act.
        document = await Execute<AcceptDocumentCommand>(document, Petrova);
        document = await Execute<AcceptDocumentCommand>(document, Ivanov);

        var delegation = Assert.Single(document.Implementation.Single(x => x.Owner.Id == Petrova).Delegations);
        Assert.Equal((Sidorov, Petrova), (delegation.Signer.Id, delegation.Granter.Id));
        Assert.Empty(document.Implementation.Single(x => x.Owner.Id == Ivanov).Delegations);
    }

    [Fact]
    public async Task A_rule_for_other_purposes_leaves_the_task_alone()
    {
        // ApplicableToPurposes limits the rule to the listed purposes. The memo's task is not for
        // that purpose, so Petrova's slot must keep no delegation.
        var document = await AtReceivers(ImplementationAddOnFactory.Id, nameof(IAutoDelegateImplementation.ImplementationDelegationRules), new List<ImplementationDelegationRule>
        {
            new(Appointment(Petrova)) { Appointments = [Appointment(Sidorov)], ApplicableToPurposes = ["Ratification"] }
        });
        document = await Execute<AcceptDocumentCommand>(document, Petrova);

        Assert.Empty(document.Implementation.Single(x => x.Owner.Id == Petrova).Delegations);
    }

    [Fact]
    public async Task A_published_announcement_is_pushed_to_each_receiver_as_a_change_of_the_announcement()
    {
        var author = Profile.CreatePersonal(Appointment(Smirnov));
        // Uses the built-in announcement type, not an add-on type, to check that receivers named
        // by org unit are pushed to as well.
        var type = _host.Get<IDocumentTypeProvider>().GetType(MulticastAnnouncementTypeFactory.DocumentTypeId);
        var document = await Documents.CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "Сверка расчётов";
        create.Text = "Бухгалтерия проводит сверку расчётов с поставщиками.";
        create.Receivers = [new DocumentApprover { Appointment = Appointment(Petrova), Order = 1 }];
        // Besides the direct receiver Petrova, the org unit of Sidorov's appointment is named. The
        // final assertion expects exactly Petrova's and Sidorov's employees.
        create.CustomFields[DocumentField.MulticastAnnouncementReceiversOrgUnits] = new List<OrgUnit> { Appointment(Sidorov).OrgUnit };
        await Documents.ExecuteCommand(create);
        document = await Execute<SendToApprovementDocumentCommand>(await Documents.GetDocument(document.Id), Smirnov);
        // Accepts in ascending Order, each approver with their own appointment. The owner list is
        // materialised first because document is replaced inside the loop.
        foreach (var approver in document.Approvement.OrderBy(x => x.Order).Select(x => x.Owner.Id).ToList())
        {
            document = await Execute<AcceptDocumentCommand>(document, approver);
        }

        // Pushes are awaited by polling every 100 ms for at most 30 seconds until two announcement
        // messages have arrived. On timeout, the assertions below fail with whatever arrived.
        var deadline = DateTime.UtcNow.AddSeconds(30);
        // Filters by message class and by the MulticastAnnouncement notification type, so other
        // pushes the workflow sends along the way are ignored.
        List<DocumentChangedMessageViewDTO> Announced() => _sent.OfType<DocumentChangedMessageViewDTO>().Where(x => x.Type == NotificationType.MulticastAnnouncement).ToList();
        while (Announced().Count < 2 && DateTime.UtcNow < deadline)
        {
            await Task.Delay(100);
        }

        // Only the actual ids are sorted, so the expected list must be written in sorted order. A
        // missing or an extra announcement also fails here.
        Assert.Equal([Appointment(Petrova).Employee.Id, Appointment(Sidorov).Employee.Id], Announced().Select(x => x.ReceiverId).Order());
        // Every announcement must carry this document's id and title and refer to a profile
        // history item.
        Assert.All(Announced(), x => Assert.Equal((document.Id, "Сверка расчётов", true), (x.DocumentId, x.DocumentTitle, x.ProfileHistoryItemId.HasValue)));
    }

    /// <summary>
    /// A channel that keeps what it is given to send.
    /// </summary>
    private sealed class Channel(ConcurrentQueue<PushMessageViewDTO> sent) : IExternalNotificationService
    {
        public string Name => "test";

        /// <summary>
        /// Records the message synchronously. The close and test-message members below do nothing,
        /// because the tests inspect only sends.
        /// </summary>
        public Task SendAsync(PushMessageViewDTO message)
        {
            sent.Enqueue(message);
            return Task.CompletedTask;
        }

        public Task CloseAllAsync(Employee employee) => Task.CompletedTask;

        public Task CloseByDocumentAsync(Employee employee, Guid documentId) => Task.CompletedTask;

        public Task SendTestMessageAsync(Employee employee) => Task.CompletedTask;
    }

    /// <summary>
    /// Model of the approvement add-on type. Its rules are read from the document's collection
    /// field under the same name the converter provider registers.
    /// </summary>
    public sealed class ApprovementRulesDemand : Document, IAutoDelegateApprovement
    {
        public List<ApprovementDelegationRule> ApprovementDelegationRules =>
            GetCollectionFieldValue<List<ApprovementDelegationRule>>(nameof(ApprovementDelegationRules));
    }

    /// <summary>
    /// Model of the implementation add-on type, reading its rules the same way as
    /// ApprovementRulesDemand.
    /// </summary>
    public sealed class ImplementationRulesDemand : Document, IAutoDelegateImplementation
    {
        public List<ImplementationDelegationRule> ImplementationDelegationRules =>
            GetCollectionFieldValue<List<ImplementationDelegationRule>>(nameof(ImplementationDelegationRules));
    }

    /// <summary>
    /// Builds a type on DemandTypeFactory over ApprovementRulesDemand. Its fixed Id is what
    /// AtReceivers uses to create the memo and what the converter provider is bound to.
    /// </summary>
    private sealed class ApprovementAddOnFactory(DocumentTypeActionListBuilder actions, DocumentTypeTriggerListBuilder triggers)
        : DemandTypeFactory<ApprovementRulesDemand>(actions, triggers)
    {
        public static readonly Guid Id = new("a0000000-0000-0000-0000-0000000000a1");

        public override Guid TypeId => Id;

        public override string Name => "Служебная записка с правилами подписи";
    }

    /// <summary>
    /// Same as ApprovementAddOnFactory, but over ImplementationRulesDemand and with its own id.
    /// </summary>
    private sealed class ImplementationAddOnFactory(DocumentTypeActionListBuilder actions, DocumentTypeTriggerListBuilder triggers)
        : DemandTypeFactory<ImplementationRulesDemand>(actions, triggers)
    {
        public static readonly Guid Id = new("a0000000-0000-0000-0000-0000000000a2");

        public override Guid TypeId => Id;

        public override string Name => "Служебная записка с правилами исполнения";
    }

    /// <summary>
    /// The add-on's domain module: its types by the base scans, its rule fields stored by the list
    /// field converter.
    /// </summary>
    private sealed class AddOnModule(IConfiguration configuration) : PluginDomainModule(configuration)
    {
        /// <summary>
        /// Both providers are registered as singletons under one interface, so resolving an
        /// enumeration of IDocumentFieldConverterProvider returns both alongside any others.
        /// </summary>
        protected override void RegisterServices(IServiceCollection services, Assembly assembly)
        {
            services.AddSingleton<IDocumentFieldConverterProvider, ApprovementRulesField>();
            services.AddSingleton<IDocumentFieldConverterProvider, ImplementationRulesField>();
        }
    }

    private sealed class ApprovementRulesField : IDocumentFieldConverterProvider
    {
        /// <summary>
        /// Binds this provider's converter to the approvement add-on type's id.
        /// </summary>
        public Guid? DocumentTypeId => ApprovementAddOnFactory.Id;

        /// <summary>
        /// Builds a new dictionary on each call. View and API conversion are turned off, so the
        /// rules are converted only to and from their data DTO.
        /// </summary>
        public Dictionary<string, IDocumentFieldConverter> Get() => new()
        {
            [nameof(IAutoDelegateApprovement.ApprovementDelegationRules)] = new ListDocumentFieldConverter<ApprovementDelegationRule,
                ApprovementDelegationRuleDataDTO, RuleViewDTO, ApprovementDelegationRuleApiDTO>(disableViewConvert: true, disableApiConvert: true)
        };
    }

    private sealed class ImplementationRulesField : IDocumentFieldConverterProvider
    {
        /// <summary>
        /// Binds this provider's converter to the implementation add-on type's id.
        /// </summary>
        public Guid? DocumentTypeId => ImplementationAddOnFactory.Id;

        public Dictionary<string, IDocumentFieldConverter> Get() => new()
        {
            [nameof(IAutoDelegateImplementation.ImplementationDelegationRules)] = new ListDocumentFieldConverter<ImplementationDelegationRule,
                ImplementationDelegationRuleDataDTO, RuleViewDTO, ImplementationDelegationRuleApiDTO>(disableViewConvert: true, disableApiConvert: true)
        };
    }

    /// <summary>
    /// Empty view DTO that only fills the converters' view type parameter.
    /// </summary>
    private sealed class RuleViewDTO : ViewDTO;
}
