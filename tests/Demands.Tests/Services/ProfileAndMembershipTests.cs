/*
 * Exercises the current user, his profiles and the membership scopes through a ServicesHost loaded
 * with the example org data. Appointments are looked up by id, profiles are built on them, and
 * ProfileContexts.For turns a profile into permissions and a demand view scope, while the
 * membership service lists the profiles that hold a slot or supervise an author. The work calendar
 * is built straight from a configuration instead.
 */
using Demands.Application.View;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;
using Demands.Services.Types;
using Microsoft.AspNetCore.Http;

namespace Demands.Tests.Services;

/// <summary>
/// The current user, his profiles and the membership scopes over the org data of the example
/// (example/orgstructure.json), through the composition root.
/// </summary>
[Collection("Service locator")]
public class ProfileAndMembershipTests : IDisposable
{
    /// <summary>
    /// These ids must match appointments in the example org data, since Appointment(Guid) looks
    /// them up there and every assertion below builds on them.
    /// </summary>
    private static readonly Guid IvanovAppointment = Guid.Parse("40000000-0000-0000-0000-000000000001");
    private static readonly Guid PetrovaAppointment = Guid.Parse("40000000-0000-0000-0000-000000000002");
    private static readonly Guid SidorovAppointment = Guid.Parse("40000000-0000-0000-0000-000000000003");
    private static readonly Guid KuznetsovaAppointment = Guid.Parse("40000000-0000-0000-0000-000000000004");

    /// <summary>
    /// Each test instance gets a fresh host, which Dispose releases; the "Service locator"
    /// collection keeps the tests of this collection from running at the same time.
    /// </summary>
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    private T Get<T>() where T : notnull => _host.Get<T>();

    private Appointment Appointment(Guid id) => Get<IAppointmentService>().Get(id);

    [Fact]
    public void The_signed_in_user_works_under_his_own_and_his_assistant_profiles()
    {
        var volkova = Get<Demands.Services.OrgStructure.DemandsOrganizationView>().DomainLoginEmployeeMap["volkova"];
        var aggregatedProfile = Profiles.AggregatedFor(volkova).Single();
        var user = new User(aggregatedProfile);
        // The main profile is made the operation profile, which is why user.Profile is Personal
        // below while the aggregated profile still carries the assistant one.
        user.SetOperationProfile(aggregatedProfile.MainProfile);

        var context = new DefaultHttpContext();
        // Besides returning a principal with the given roles, InitializeUserContext stores it in
        // context.User and makes the user reachable through the static locator, as the asserts
        // below check.
        var principal = Get<IUserService>().InitializeUserContext(user, context, ["User", "Admin"], false);

        var userService = Service<IUserService>.GetInstance();
        Assert.Same(user, userService.User);
        Assert.Equal("volkova", principal.Identity!.Name);
        Assert.Same(principal, context.User);
        Assert.True(principal.IsInRole("Admin"));
        Assert.Equal(WellKnownApplication.Demands, userService.ClientApplication);
        Assert.Equal(ProfileType.Personal, user.Profile.Type);
        // The assistant profile sits on the appointment of IvanovAppointment: it may create
        // demands for it but may not edit substitutions, which a personal profile on the same
        // appointment may.
        var assistant = Assert.Single(user.AggregatedProfile.Profiles, x => x.Type == ProfileType.Assistant);
        Assert.Equal(IvanovAppointment, assistant.Appointment.Id);
        Assert.Contains(assistant, Profiles.With(Appointment(IvanovAppointment)));
        Assert.True(ProfileContexts.For(assistant).HasPermission(ProfilePermission.CreateDemand));
        Assert.False(ProfileContexts.For(assistant).HasPermission(ProfilePermission.EditSubstitutions));
        Assert.True(ProfileContexts.For(Profile.CreatePersonal(assistant.Appointment)).HasPermission(ProfilePermission.EditSubstitutions));
    }

    [Fact]
    public void A_head_sees_his_subordinates_and_may_edit_their_lists()
    {
        var petrova = Profile.CreatePersonal(Appointment(PetrovaAppointment));
        var sidorov = Profile.CreatePersonal(Appointment(SidorovAppointment));

        var headContext = ProfileContexts.For(petrova);
        // A head's view scope holds both the subordinate's appointment id and his employee id.
        Assert.Contains(sidorov.Appointment.Id, headContext.ViewDemandScope);
        Assert.Contains(sidorov.Employee.Id, headContext.ViewDemandScope);
        Assert.True(headContext.HasPermission(ProfilePermission.EditSubstitutions));

        var context = ProfileContexts.For(sidorov);
        Assert.DoesNotContain(petrova.Appointment.Id, context.ViewDemandScope);
        Assert.False(context.HasPermission(ProfilePermission.EditSubstitutions));
        // The subordinate gets no view of his head and no org relation types to edit.
        Assert.Empty(context.EditableOrgRelationTypesIds);
    }

    [Fact]
    public void An_approvement_slot_is_held_by_its_owner_and_his_assistant()
    {
        var document = new Document();
        var slot = new ApprovementSlot { Document = document, Owner = Appointment(IvanovAppointment) };
        document.Approvement.Add(slot);

        var scope = Get<IDocumentMembershipService>().GetApprovementSlotMemberScope(slot);

        // The scope is exactly two profiles: the owner's personal one and the assistant profile
        // acting for him.
        Assert.Equal(2, scope.Count);
        Assert.Contains(scope, x => x.Type == ProfileType.Personal && x.RealEmployee.DomainLogin == "ivanov");
        Assert.Contains(scope, x => x.Type == ProfileType.Assistant && x.RealEmployee.DomainLogin == "volkova");
    }

    [Fact]
    public void Only_the_approvers_above_the_author_are_his_supervisor_approvers()
    {
        // The author sits under PetrovaAppointment, as the head test shows; KuznetsovaAppointment
        // is not above him, so only the first slot's owner counts.
        var document = new Document { AuthorProfile = Profile.CreatePersonal(Appointment(SidorovAppointment)) };
        document.Approvement.Add(new ApprovementSlot { Document = document, Owner = Appointment(PetrovaAppointment) });
        document.Approvement.Add(new ApprovementSlot { Document = document, Owner = Appointment(KuznetsovaAppointment) });

        var scope = Get<IDocumentMembershipService>().GetDocumentAuthorSupervisorApproversScope(document);

        Assert.Contains(scope, x => x.Type == ProfileType.Personal && x.Appointment.Id == PetrovaAppointment);
        Assert.DoesNotContain(scope, x => x.Appointment.Id == KuznetsovaAppointment);
    }

    [Fact]
    public void A_postponement_scope_is_empty_without_a_postponement()
    {
        // A null postponement yields an empty scope, not an exception.
        Assert.Empty(Get<IDocumentMembershipService>().GetDeadlinePostponementScope(null));
    }

    [Fact]
    public void Work_days_skip_weekends_and_holidays_and_count_worked_weekends()
    {
        var calendar = new WorkCalendarService(new WorkCalendarConfiguration
        {
            SpecialDates = new()
            {
                ["2027-01-07"] = CalendarDayType.ShortTimeWorkDay, // Thursday
                ["2027-01-08"] = CalendarDayType.ExtraRestDay, // Friday
                ["2027-01-09"] = CalendarDayType.ExtraWorkDay // Saturday
            }
        });

        // From Thursday the 7th, Friday the 8th is an extra rest day and Saturday the 9th an extra
        // work day, so the next work day is the 9th; two steps go on past Sunday the 10th to
        // Monday the 11th.
        Assert.Equal(new DateTime(2027, 1, 9), calendar.GetNextWorkDay(new DateTime(2027, 1, 7)));
        Assert.Equal(new DateTime(2027, 1, 11), calendar.GetNextWorkDay(new DateTime(2027, 1, 7), 2));
        // Sunday is rest by its weekday alone, while the worked Saturday is not rest.
        Assert.True(calendar.IsRestOrExtraRestDay(new DateTime(2027, 1, 10)));
        Assert.False(calendar.IsRestOrExtraRestDay(new DateTime(2027, 1, 9)));
        Assert.True(calendar.IsShortTimeWorkDay(new DateTime(2027, 1, 7)));
        var period = new Period { StartDate = new DateTime(2027, 1, 8), FinishDate = new DateTime(2027, 1, 31) };
        // Only dates inside the period are returned, so the 7th is left out; ignoreMovedDays drops
        // the worked Saturday and keeps the extra rest day.
        Assert.Equal([new DateTime(2027, 1, 8), new DateTime(2027, 1, 9)], calendar.GetSpecialDates(period).Keys);
        Assert.Equal([new DateTime(2027, 1, 8)], calendar.GetSpecialDates(period, ignoreMovedDays: true).Keys);
    }

    [Fact]
    public void Document_types_to_create_are_refused_by_the_licence()
    {
        // Under the host's configuration GetForCreate throws, and the test pins the exception's
        // message text.
        Assert.Equal("Лицензия истекла", Assert.Throws<LicenseExpiredException>(() => Get<DocumentTypeViewService>().GetForCreate()).Message);
    }
}
