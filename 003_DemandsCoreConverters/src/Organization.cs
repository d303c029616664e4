/*
 * Resolves ids to organization-structure objects and contractors by asking services fetched
 * through Service<T>.GetInstance, and decides whether organization names are shown. Each lookup
 * fetches its service at call time; this class keeps no references. The nullable-id overloads
 * return null for an absent id without calling a service, and the plain-id ones return whatever
 * the service returns.
 */
using Demands.Core.Configurations;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services;
using System;
using System.Linq;

namespace Demands.Core.Converters
{
    internal static class Organization
    {
        private static IOrgUnitService _orgUnitService => Service<IOrgUnitService>.GetInstance();

        private static IOrgGroupService _orgGroupService => Service<IOrgGroupService>.GetInstance();

        private static OrgStructureConfiguration _orgStructureConfig => Service<OrgStructureConfiguration>.GetInstance();

        /// <summary>
        /// The configured flag wins whenever it is set, and organizations are counted only when it
        /// is null. For example, null with two organizations gives true, and null with one gives
        /// false.
        /// </summary>
        internal static bool ShouldShowOrganization => _orgStructureConfig.ShowOrganizationInPostNameAndOrgUnitName ?? _orgUnitService.GetOrganizations().Count() > 1;

        internal static OrgUnit GetRootOrgUnit() => _orgUnitService.GetRoot();

        internal static Appointment GetAppointment(Guid id) => Service<IAppointmentService>.GetInstance().Get(id);

        internal static Appointment ToAppointment(this Guid id) => GetAppointment(id);

        internal static Appointment ToAppointment(this Guid? id) => id.HasValue ? GetAppointment(id.Value) : null;

        internal static Employee GetEmployee(Guid id) => Service<IEmployeeService>.GetInstance().GetEmployee(id);

		internal static Employee ToEmployee(this Guid id) => GetEmployee(id);

		internal static Employee ToEmployee(this Guid? id) => id.HasValue ? GetEmployee(id.Value) : null;

		internal static Procuration GetProcuration(Guid id) => Service<IProcurationService>.GetInstance().Get(id);

        internal static Procuration ToProcuration(this Guid id) => GetProcuration(id);

        internal static Procuration ToProcuration(this Guid? id) => id.HasValue ? GetProcuration(id.Value) : null;

        internal static OrgUnit GetOrgUnit(Guid id) => _orgUnitService.Get(id);

        internal static OrgUnit ToOrgUnit(this Guid id) => GetOrgUnit(id);

        internal static OrgUnit ToOrgUnit(this Guid? id) => id.HasValue ? GetOrgUnit(id.Value) : null;

        internal static OrgGroup ToOrgGroup(this Guid? id) => id.HasValue ? _orgGroupService.Get(id.Value) : null;

        /// <summary>
        /// Unlike the other plain-id lookups, this one never passes a null back: a group the
        /// service cannot find raises InvalidCastException.
        /// </summary>
        internal static OrgGroup ToOrgGroup(this Guid id) => _orgGroupService.Get(id) ?? throw new InvalidCastException();

        internal static Contractor ToContractor(this Guid id) => GetContractor(id);

        internal static Contractor ToContractor(this Guid? id) => id.HasValue ? GetContractor(id.Value) : null;

        internal static Contractor GetContractor(Guid id) => Service<ICatalogService<Contractor>>.GetInstance().Get(id);

        /// <summary>
        /// True when the catalog service returns any contractor for the id; it makes the same call
        /// as GetContractor.
        /// </summary>
        internal static bool ContractorExists(Guid id) => Service<ICatalogService<Contractor>>.GetInstance().Get(id) != null;

        internal static bool IsNewOrEditedContractor(Contractor contractor) => Service<ICatalogService<Contractor>>.GetInstance().IsNewOrEdited(contractor);
    }
}
