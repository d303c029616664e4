/*
 * Extension methods over document types that copy configuration fields, resolve view scopes into
 * org units and appointments, and pick the default implementation delegation state. They also
 * choose the inner chief approvers a document needs. The three public approver entry points
 * (document, edit command, raw inputs) each reduce their input to an author profile, receiver org
 * units and inner employee approvers. They then run the same rule chain in the last
 * GetInnerChiefApprovers. Services are fetched from the Service locator on every property access,
 * not cached.
 */
using Demands.Core;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Services.Extensions;

public static class DocumentTypeExtensions
{
  private static IOrgUnitService OrgUnitService
  {
    get
    {
      return Service<IOrgUnitService>.GetInstance();
    }
  }

  private static IAppointmentService AppointmentService
  {
    get
    {
      return Service<IAppointmentService>.GetInstance();
    }
  }

  private static IOrgGroupService OrgGroupService
  {
    get
    {
      return Service<IOrgGroupService>.GetInstance();
    }
  }

  public static void ApplyConfiguration(this DocumentType self, DocumentTypeConfiguration configuration)
  {
    self.Name = configuration.Name;
    self.ShortName = configuration.ShortName;
    self.DiscussionMessageReceiverScope = configuration.DiscussionMessageReceiverScope;
  }

  public static List<OrgUnit> ViewScopeOrgUnits(this DocumentType self)
  {
    // Unions the org units resolved directly from the ViewScope ids with the org units of every id
    // that resolves to an org group, so an id may contribute either way and duplicates collapse; a
    // null scope yields an empty list.
    return self.ViewScope is null ? [] : OrgUnitService.Get(self.ViewScope).Union(
      [.. self.ViewScope.Select(x => OrgGroupService.Get(x))
      .Where(x => x is not null).Select(x => OrgGroupService.GetComposition(x)).SelectMany(x => x.OrgUnits)]).ToList();
  }

  public static List<Appointment> ViewScopeAppointments(this DocumentType self)
  {
    // Same two-way expansion as ViewScopeOrgUnits, but collecting appointments from both the
    // direct lookup and the org group compositions.
    return self.ViewScope is null ? [] : AppointmentService.Get(self.ViewScope).Union(
      [.. self.ViewScope.Select(x => OrgGroupService.Get(x))
      .Where(x => x is not null).Select(x => OrgGroupService.GetComposition(x)).SelectMany(x => x.Appointments)]).ToList();
  }

  public static ImplementationState DefaultImplementationDelegationState(this DocumentType self)
  {
    // Pairs with DefaultImplementationDelegationStartDate: a pending delegation gets no start
    // date, an assigned one starts at the current system time.
    return self.AllowPendingImplementationDelegation ? ImplementationState.Pending : ImplementationState.Assigned;
  }

  public static DateTime? DefaultImplementationDelegationStartDate(this DocumentType self)
  {
    return !self.AllowPendingImplementationDelegation ? new DateTime?(SystemTime.Now) : new DateTime?();
  }

  public static Appointment GetDefaultInnerChiefApprover(this DocumentType self, Document document)
  {
    return self.GetInnerChiefApprovers(document).FirstOrDefault();
  }

  public static IReadOnlyList<Appointment> GetInnerChiefApprovers(this DocumentType self, Document document)
  {
    var receiversOrgUnits = document.GetReceiverOrgUnits();
    var innerEmployeeApprovers = document.GetInnerEmployeesApprovementSlots().Select(x => x.Owner);
    return self.GetInnerChiefApprovers(document.AuthorProfile, receiversOrgUnits, innerEmployeeApprovers);
  }

  public static Appointment GetDefaultInnerChiefApprover(this DocumentType self, EditDocumentCommand editCommand)
  {
    return self.GetInnerChiefApprovers(editCommand).FirstOrDefault();
  }

  public static IReadOnlyList<Appointment> GetInnerChiefApprovers(this DocumentType self, EditDocumentCommand editCommand)
  {
    // The edit command carries unsaved receivers and approvers, so their appointments are read
    // from the command rather than from the stored document, while the author still comes from the
    // document.
    var receiversOrgUnits = editCommand.Receivers.Select(x => x.Appointment.OperationOrgUnit).ToList();
    var innerEmployeeApprovers = editCommand.InnerEmployeeApprovers.Select(x => x.Appointment).ToList();
    return self.GetInnerChiefApprovers(editCommand.Document.AuthorProfile, receiversOrgUnits, innerEmployeeApprovers);
  }

  public static Appointment GetDefaultInnerChiefApprover(this DocumentType self, Profile authorProfile, IEnumerable<OrgUnit> receiversOrgUnits, IEnumerable<Appointment> innerEmployeeApprovers)
  {
    return self.GetInnerChiefApprovers(authorProfile, receiversOrgUnits, innerEmployeeApprovers).FirstOrDefault();
  }

  public static IReadOnlyList<Appointment> GetInnerChiefApprovers(this DocumentType self, Profile authorProfile, IEnumerable<OrgUnit> receiversOrgUnits, IEnumerable<Appointment> innerEmployeeApprovers)
  {
    // Boss first, then deputies; Union drops a deputy equal to the boss, and without a boss only
    // the deputies are returned.
    IReadOnlyList<Appointment> GetExternalInnerChiefApprovers(Profile s)
    {
      var localAppointmentsOrgUnit = s.Appointment.OrgUnit;
      if (localAppointmentsOrgUnit.BossAppointment is not null)
        return Enumerable.Repeat(localAppointmentsOrgUnit.BossAppointment, 1).Union(localAppointmentsOrgUnit.GetBossDeputies()).ToList();
      else
        return localAppointmentsOrgUnit.GetBossDeputies();
    }

    // Checks run in order and the first match wins: not required, top manager author, author with
    // a secretary boss, then External scope.
    if (!self.InnerChiefApproverIsRequired)
      return Array.Empty<Appointment>();

    var authorAppointment = authorProfile.Appointment;
    if (authorAppointment.IsTopManager())
      return Array.Empty<Appointment>();

    var authorSecretaryBoss = authorAppointment.GetSecretaryBoss();
    if (authorSecretaryBoss is not null)
      return [authorSecretaryBoss];

    if (self.ApprovementScope == ApprovementScope.External)
      return GetExternalInnerChiefApprovers(authorProfile);

    // Escalation to the external set happens when any receiver's high-level org unit lies outside
    // the author's org unit, or any inner employee approver is outside the author's operation org
    // unit or is that unit's boss. For example, one receiver in another division is enough to
    // escalate.
    var receiversHiLevelOrgUnits = receiversOrgUnits.Select(x => x.HiLevelOrgUnit);
    var hasReceiversInAnotherOrgUnit = receiversHiLevelOrgUnits.Except(authorAppointment.OrgUnit).Any();
    var operationOrgUnit = authorAppointment.OperationOrgUnit;
    var hasUnsuitableInnerEmployeeApprovers = innerEmployeeApprovers.Any(
      x => x.OperationOrgUnit != operationOrgUnit || x == operationOrgUnit.BossAppointment);
    if (hasUnsuitableInnerEmployeeApprovers || hasReceiversInAnotherOrgUnit)
      return GetExternalInnerChiefApprovers(authorProfile);

    // Falls back from the operation org unit's boss to the boss of the author's own org unit; if
    // neither exists the list is empty.
    var localOrgUnitBoss = operationOrgUnit.BossAppointment ?? authorAppointment.OrgUnit.BossAppointment;
    if (localOrgUnitBoss is not null)
      return [localOrgUnitBoss];

    return Array.Empty<Appointment>();
  }
}
