/*
 * Checks what the factories registered in the services host build for demands, errands and
 * announcements, namely which action handles editing, sending and each command, and which triggers
 * follow an action or another trigger. It also checks how DocumentMiscService picks the profile a
 * document is opened with, and which implementation slots the edit and return-to-work actions
 * offer blanks for. No commands are executed: the assertions read the built types' maps and the
 * actions' blanks directly, and the documents in the last two tests are assembled in memory from
 * NewAppointment.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Actions.Errands;
using Demands.Services.Actions.MulticastAnnouncements;
using Demands.Services.Triggers.Documents;
using Demands.Services.Triggers.Documents.Push;
using Demands.Services.Triggers.MulticastAnnouncement;
using Demands.Services.Types.Factories;

namespace Demands.Tests.Services;

/// <summary>
/// The document types as the composition root builds them, and the profile a document is opened with.
/// </summary>
[Collection("Service locator")]
public class DocumentTypeFactoryTests
{
    [Fact]
    public void Demand_errand_and_announcement_factories_build_their_types_with_actions_and_triggers()
    {
        // A host per test, disposed by using. ToDictionary would throw if two factories shared a
        // TypeId.
        using var host = new ServicesHost();
        var factories = host.Get<IEnumerable<IDocumentTypeFactory>>().ToDictionary(x => x.TypeId);

        var demand = factories[DemandTypeFactory.DocumentTypeId].Create();
        var errand = factories[ErrandTypeFactory.DocumentTypeId].Create();
        var announcement = factories[MulticastAnnouncementTypeFactory.DocumentTypeId].Create();

        Assert.IsType<EditDocumentAction>(demand.EditAction);
        Assert.IsType<SendToApprovementDocumentAction>(demand.SendAction);
        // CommandTypeActionMap maps each command type to the action that carries it out.
        Assert.IsType<ReturnToWorkDocumentAction>(demand.CommandTypeActionMap[typeof(ReturnToWorkDocumentCommand)]);
        // TriggersMap is keyed by the action or trigger type that fires the listed triggers, so
        // triggers can also chain after other triggers, as the announcement check below shows.
        Assert.Contains(demand.TriggersMap[typeof(SendToApprovementDocumentAction)], x => x is StartApprovementDocumentTrigger);

        // Errands are registered instead of sent, and answer nothing.
        Assert.IsType<EditErrandAction>(errand.EditAction);
        Assert.IsType<RegisterErrandAction>(errand.SendAction);
        Assert.DoesNotContain(typeof(SetAnswerDocumentCommand), errand.CommandTypeActionMap.Keys);
        Assert.Contains(errand.TriggersMap[typeof(RegisterErrandAction)], x => x is RegisterDocumentResponsiblePushTrigger);
        // The responsible push belongs to errands only: no trigger list of a demand holds it.
        Assert.DoesNotContain(demand.TriggersMap.Values.SelectMany(x => x), x => x is RegisterDocumentResponsiblePushTrigger);

        // The announcement keeps only its own list, and its receivers hear when approval ends.
        Type[] announcementActions =
        [
            typeof(EditMulticastAnnouncementAction), typeof(CreateMulticastAnnouncementAction), typeof(SendToApprovementMulticastAnnouncementAction),
            typeof(ResendToApprovementDocumentAction), typeof(RevokeMulticastAnnouncementAction), typeof(RejectDocumentAction),
            typeof(RefuseToApproveDocumentAction), typeof(AcceptDocumentAction), typeof(DeleteDocumentAction), typeof(DelegateSignDocumentAction),
            typeof(GiveBackSignDocumentAction), typeof(RevokeSignDocumentAction), typeof(UpdateAccessDocumentAction), typeof(RevertEditDocumentAction)
        ];
        // Both sides are compared as sorted class names, so the announcement type must map exactly
        // these actions, no more and no fewer, in any order.
        Assert.Equal(announcementActions.Select(x => x.Name).Order(), announcement.CommandTypeActionMap.Values.Select(x => x.GetType().Name).Order());
        Assert.IsType<EditMulticastAnnouncementAction>(announcement.EditAction);
        // The push to the announcement's receivers is keyed by the end-of-approvement trigger, not
        // by an action.
        Assert.Contains(announcement.TriggersMap[typeof(EndApprovementDocumentTrigger)], x => x is MulticastAnnouncementPushTrigger);
    }

    [Fact]
    public void A_document_is_opened_with_the_profile_that_takes_part_in_it()
    {
        using var host = new ServicesHost();
        // GetProfile returns the chosen profile together with the reasons other profiles were
        // passed over.
        var misc = host.Get<DocumentMiscService>();
        var relations = host.Get<IOrgRelationService>();
        var substitutions = host.Get<ISubstitutionService>();

        var outsider = Profile.CreatePersonal(NewAppointment());
        var user = Profile.CreatePersonal(NewAppointment());
        var absentApprover = NewAppointment();
        // The substitute profile lets user act for absentApprover, who holds the first approvement
        // slot.
        var substitute = Profile.CreateSubstitute(user.RealEmployee, absentApprover);
        var document = new Document { AuthorProfile = Profile.CreatePersonal(NewAppointment()) };
        document.AddInnerEmployeeApprovementSlot(absentApprover, 1);
        document.AddInnerEmployeeApprovementSlot(user.Appointment, 2);

        // The outsider holds no slot, so the user's personal profile, which holds slot 2, is
        // chosen.
        Assert.Equal(user, misc.GetProfile(document, [outsider, user], relations, substitutions).profile);
        // Profiles other than personal ones come first.
        Assert.Equal(substitute, misc.GetProfile(document, [user, substitute], relations, substitutions).profile);

        // A classified document is not opened through a substitution that grants no such access.
        document.SecurityClassification = SecurityClassification.Confidential;
        // Once the document is confidential, the substitute is dropped and its reason is reported,
        // leaving the personal profile.
        var (profile, reasons) = misc.GetProfile(document, [user, substitute], relations, substitutions);
        Assert.Equal(user, profile);
        Assert.Equal(["Нет доступа к конфиденциальным документам замещаемого"], reasons);
    }

    [Fact]
    public void Edit_offers_the_slots_no_receiver_slot_initiated_and_return_to_work_the_failed_ones()
    {
        var document = new Document();
        var author = Profile.CreatePersonal(NewAppointment());
        // Passing the receiver slot to AddImplementationSlot makes this implementation slot one
        // initiated by a receiver. The other two skip the purpose check and each get a verifier.
        var fromReceiver = document.AddImplementationSlot(document.AddReceiverApprovementSlot(NewAppointment(), 1));
        var failed = document.AddImplementationSlotIgnoringPurpose(new DocumentImplementor { Appointment = NewAppointment(), Verifier = NewAppointment() });
        var verified = document.AddImplementationSlotIgnoringPurpose(new DocumentImplementor { Appointment = NewAppointment(), Verifier = NewAppointment() });
        // All three are completed, and only their verification states differ; the
        // receiver-initiated slot gets no verification state here.
        fromReceiver.ImplementationState = failed.ImplementationState = verified.ImplementationState = ImplementationState.Completed;
        failed.GetVerificationSlot().VerificationState = VerificationState.FailVerified;
        verified.GetVerificationSlot().VerificationState = VerificationState.Verified;

        // Edit offers the two slots not initiated by a receiver, in the order they were added.
        // Return to work offers only the slot whose verification failed.
        Assert.Equal([failed, verified], new EditImplementationSlotDocumentAction().CreateBlanks(document, author).Select(x => x.Slot));
        Assert.Equal([failed], new ReturnToWorkDocumentAction().CreateBlanks(document, author).Select(x => x.Slot));
    }

    /// <summary>
    /// A bare appointment outside any host, with its employee linked to it both as main appointment
    /// and in the list.
    /// </summary>
    private static Appointment NewAppointment()
    {
        var employee = new Employee { FirstName = "Иван", LastName = "Петров" };
        var appointment = new Appointment { Employee = employee, PostName = "Инженер" };
        employee.MainAppointment = appointment;
        employee.Appointments.Add(appointment);
        return appointment;
    }
}
