/*
 * Keeps an in-memory snapshot of the organization in lookup tables of employees, appointments, org
 * units, groups, substitutions, procurations and relations, mostly keyed by id and a few by email,
 * domain login or procuration number. The constructor creates every table empty, and callers fill
 * them. A substitution from the org-structure model is resolved against the loaded Employees and
 * Appointments, so those must be filled before substitutions are added. UpdateRelations applies
 * add and remove batches to three relation indexes at once. SafeUpdate lets only one update run at
 * a time through a semaphore shared by every instance.
 */
using System.Collections.Concurrent;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services.OrgStructure;

public class DemandsOrganizationView
{
    /// <summary>
    /// Static with a count of one, so a single lock covers all views in the process, not just this
    /// instance.
    /// </summary>
    private static readonly SemaphoreSlim UpdateLock = new(1);

    public OrgUnit RootOrgUnit { get; set; }

    public IReadOnlyCollection<OrgUnit> Organizations { get; set; }

    public Dictionary<Guid, Employee> Employees { get; }

    public Dictionary<string, Employee> EmailEmployeeMap { get; }

    public Dictionary<string, Employee> DomainLoginEmployeeMap { get; }

    /// <summary>
    /// Сотрудники по внешнему идентификатору.
    /// </summary>
    public Dictionary<string, Employee> ExternalIdEmployeeMap { get; } = new();

    public Dictionary<Guid, Appointment> Appointments { get; }

    public Dictionary<Guid, OrgUnit> OrgUnits { get; }

    public ConcurrentDictionary<Guid, OrgGroup> OrgGroups { get; }

    public ConcurrentDictionary<Guid, OrgGroupComposition> CompositionByOrgGroupId { get; }

    public ConcurrentDictionary<Guid, OrgRelationType> RelationTypes { get; internal set; }

    public ConcurrentDictionary<Guid, Substitution> Substitutions { get; }

    public Dictionary<Guid, List<Appointment>> StaffPositionAppointments { get; }

    public Dictionary<Appointment, Appointment> SecretariesBosses { get; }

    public ConcurrentDictionary<Guid, Procuration> ProcurationById { get; }

    public ConcurrentDictionary<string, IReadOnlyCollection<Procuration>> ProcurationsByNumber { get; }

    public ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>> DependentIdsRelationsMap { get; internal set; }

    public ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>> PrincipalIdsRelationsMap { get; internal set; }

    /// <summary>
    /// Assigned an empty map in the constructor; may be replaced internally.
    /// </summary>
    public ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>> TypeIdsRelationsMap { get; internal set; }

    public DemandsOrganizationView()
    {
        Employees = new Dictionary<Guid, Employee>();
        // Ordinal ignore-case comparer, so "User@Host" and "user@host" resolve to the same
        // employee; the login map below follows the same rule.
        EmailEmployeeMap = new(StringComparer.OrdinalIgnoreCase);
        DomainLoginEmployeeMap = new(StringComparer.OrdinalIgnoreCase);

        Appointments = new Dictionary<Guid, Appointment>();
        OrgUnits = new Dictionary<Guid, OrgUnit>();
        OrgGroups = new ConcurrentDictionary<Guid, OrgGroup>();
        CompositionByOrgGroupId = new ConcurrentDictionary<Guid, OrgGroupComposition>();
        Substitutions = new ConcurrentDictionary<Guid, Substitution>();

        StaffPositionAppointments = new Dictionary<Guid, List<Appointment>>();
        SecretariesBosses = new Dictionary<Appointment, Appointment>();

        RelationTypes = new ConcurrentDictionary<Guid, OrgRelationType>();
        DependentIdsRelationsMap = new ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>>();
        PrincipalIdsRelationsMap = new ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>>();
        TypeIdsRelationsMap = new ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>>();
        ProcurationById = new ConcurrentDictionary<Guid, Procuration>();
        ProcurationsByNumber = new ConcurrentDictionary<string, IReadOnlyCollection<Procuration>>();
    }

    #region AddWithChecks

    public void AddSubstitution(global::OrgStructure.Model.Substitution orgSubstitution)
    {
        // The indexers throw KeyNotFoundException when the person or appointment is not already
        // loaded, and then nothing is stored.
        var substitution = new Core.Model.Organization.Substitution(orgSubstitution.Id)
        {
            Substitute = Employees[orgSubstitution.Person.Id],
            Appointment = Appointments[orgSubstitution.Appointment.Id],
            From = orgSubstitution.From,
            To = orgSubstitution.To,
            OrderNumber = orgSubstitution.OrderNumber,
            Reason = orgSubstitution.Reason,
            CreatorPersonId = orgSubstitution.CreatorPersonId,
            BatchId = orgSubstitution.BatchId,
            CanAccessSecurityClassificationDocuments = orgSubstitution.CanAccessSecurityClassificationDocuments
        };

        // Indexer assignment replaces any substitution already stored under the same id.
        Substitutions[substitution.Id] = substitution;
    }

    public void AddSubstitution(Core.Model.Organization.Substitution substitution)
    {
        Substitutions[substitution.Id] = substitution;
    }

    public void RemoveSubstitution(Core.Model.Organization.Substitution substitution)
    {
        // Removing an id that is not present does nothing.
        Substitutions.TryRemove(substitution.Id, out _);
    }

    public void AddRelationType(OrgRelationType relationType)
    {
        RelationTypes[relationType.Id] = relationType;
    }

    public void UpdateRelations(IEnumerable<IOrgRelation> relationsToAdd, IEnumerable<IOrgRelation> relationsToRemove)
    {
        // Materialized once, because each list is grouped three times below.
        var toAdd = relationsToAdd.ToList();
        var toRemove = relationsToRemove.ToList();

        var toAddDependentMap = toAdd
            .GroupBy(x => x.DependentId)
            .ToDictionary(
                x => x.Key,
                x => (IReadOnlyCollection<IOrgRelation>)x.ToList());

        var toRemoveDependentMap = toRemove
            .GroupBy(x => x.DependentId)
            .ToDictionary(
                x => x.Key,
                x => (IReadOnlyCollection<IOrgRelation>)x.ToList());

        // Covers ids that only gain relations, ids that only lose them, and ids that do both.
        foreach (var dependentId in toAddDependentMap.Keys.Union(toRemoveDependentMap.Keys).Distinct())
        {
            // For a new id, only the additions are stored, so a removal for an unknown id leaves
            // an empty entry. For an existing id, the result is the existing list minus removals
            // plus additions, deduplicated by the relations' equality. For example, existing {A,
            // B}, remove {B} and add {C} gives {A, C}. An id that loses all its relations keeps an
            // empty list rather than being dropped.
            DependentIdsRelationsMap
                .AddOrUpdate(
                    dependentId,
                    _ => toAddDependentMap.GetValueOrDefault(dependentId, Array.Empty<IOrgRelation>()),
                    (_, existing) => existing
                        .Except(toRemoveDependentMap.GetValueOrDefault(dependentId, Array.Empty<IOrgRelation>()))
                        .Union(toAddDependentMap.GetValueOrDefault(dependentId, Array.Empty<IOrgRelation>())).ToList());
        }

        // Same merge as above, indexed by PrincipleId.
        var toAddPrincipalMap = toAdd
            .GroupBy(x => x.PrincipleId)
            .ToDictionary(
                x => x.Key,
                x => (IReadOnlyCollection<IOrgRelation>)x.ToList());

        var toRemovePrincipalMap = toRemove
            .GroupBy(x => x.PrincipleId)
            .ToDictionary(
                x => x.Key,
                x => (IReadOnlyCollection<IOrgRelation>)x.ToList());

        foreach (var principalId in toAddPrincipalMap.Keys.Union(toRemovePrincipalMap.Keys).Distinct())
        {
            PrincipalIdsRelationsMap
                .AddOrUpdate(
                    principalId,
                    _ => toAddPrincipalMap.GetValueOrDefault(principalId, Array.Empty<IOrgRelation>()),
                    (_, existing) => existing
                        .Except(toRemovePrincipalMap.GetValueOrDefault(principalId, Array.Empty<IOrgRelation>()))
                        .Union(toAddPrincipalMap.GetValueOrDefault(principalId, Array.Empty<IOrgRelation>())).ToList());
        }

        // Same merge indexed by relation type id, so every relation must have a non-null Type.
        var toAddTypeMap = toAdd
            .GroupBy(x => x.Type.Id)
            .ToDictionary(
                x => x.Key,
                x => (IReadOnlyCollection<IOrgRelation>)x.ToList());

        var toRemoveTypeMap = toRemove
            .GroupBy(x => x.Type.Id)
            .ToDictionary(
                x => x.Key,
                x => (IReadOnlyCollection<IOrgRelation>)x.ToList());

        foreach (var typeId in toAddTypeMap.Keys.Union(toRemoveTypeMap.Keys).Distinct())
        {
            TypeIdsRelationsMap
                .AddOrUpdate(
                    typeId,
                    _ => toAddTypeMap.GetValueOrDefault(typeId, Array.Empty<IOrgRelation>()),
                    (_, existing) => existing
                        .Except(toRemoveTypeMap.GetValueOrDefault(typeId, Array.Empty<IOrgRelation>()))
                        .Union(toAddTypeMap.GetValueOrDefault(typeId, Array.Empty<IOrgRelation>())).ToList());
        }
    }

    #endregion

    #region update

    internal async Task SafeUpdate(Action update)
    {
        // Release sits in finally, so an exception thrown by the update still frees the lock for
        // the next caller.
        try
        {
            await UpdateLock.WaitAsync();
            // Runs synchronously while the lock is held, so no other SafeUpdate can interleave
            // with it.
            update();
        }
        finally
        {
            UpdateLock.Release();
        }
    }

    /// <summary>
    /// The lock stays held across every await inside the update. SemaphoreSlim is not reentrant, so
    /// an update that calls SafeUpdate itself waits forever.
    /// </summary>
    internal async Task SafeUpdate(Func<Task> update)
    {
        try
        {
            await UpdateLock.WaitAsync();
            await update();
        }
        finally
        {
            UpdateLock.Release();
        }
    }

    #endregion
}
