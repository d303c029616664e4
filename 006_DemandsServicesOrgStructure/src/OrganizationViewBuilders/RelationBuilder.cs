/*
 * Turns the source organization's relations into typed relation objects of the view and indexes
 * them three ways: by dependent id, principal id and relation type id. Execute first copies every
 * relation type into orgView.RelationTypes. It then keeps only relations whose type id the
 * provider returns and sends each to one converter chosen by the principal and dependent item
 * kinds. Relations no converter handles, or that resolve to null, are dropped. Converters look up
 * principals and dependents in the view's entity dictionaries, so the step is ordered after
 * OrgGroupBuilder and expects those entities to be in the view already.
 */
using System.Collections.Concurrent;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using OrgStructure.Model;
using Solo.Toolbox.Chains;
using Solo.Toolbox.Extensions;
using Organization = OrgStructure.Model.Organization;
using Appointment = Demands.Core.Model.Organization.Appointment;
using Employee = Demands.Core.Model.Organization.Employee;
using OrgUnit = Demands.Core.Model.Organization.OrgUnit;
using Procuration = Demands.Core.Model.Organization.Procuration;

namespace Demands.Services.OrgStructure.OrganizationViewBuilders;

public class RelationBuilder : IDemandsOrganizationViewBuilder
{
	/// <summary>
	/// Supplies the set of relation type ids that are converted; relations of any other type are
	/// ignored.
	/// </summary>
	private readonly OrgRelationTypeProvider _orgRelationTypeProvider;

	public RelationBuilder(OrgRelationTypeProvider orgRelationTypeProvider)
	{
		_orgRelationTypeProvider = orgRelationTypeProvider;
	}

	public bool IsDependentOn(IChainStep step)
	{
		return step is OrgGroupBuilder;
	}

	public Task Execute(DemandsOrganizationViewBuilderContext context)
	{
		var orgView = context.OrgView;
		var org = context.Organization;
		// Built from all source types, not only the provider's ones, because every converter
		// resolves Type through this dictionary; ToDictionary throws on a duplicate type Id.
		orgView.RelationTypes = new ConcurrentDictionary<Guid, OrgRelationType>(org.RelationTypes.ToDictionary(x => x.Id, x => new OrgRelationType
		{
			Id = x.Id,
			Name = x.Name,
			Description = x.Description
		}));

		var dependentIdsRelationsMap = new Dictionary<Guid, List<IOrgRelation>>();
		var principalIdsRelationsMap = new Dictionary<Guid, List<IOrgRelation>>();
		var typeIdsRelationMap = new Dictionary<Guid, List<IOrgRelation>>();

		// Held in a HashSet so the per-relation filter below is a constant-time lookup.
		var allRelationTypesIds = _orgRelationTypeProvider.GetAllIds().ToHashSet();

		foreach (var relation in org.Relations.Where(x => allRelationTypesIds.Contains(x.Type.Id)))
		{
			// Stays null for kind pairs not listed, such as an Appointment principal with an
			// Employee dependent, and the relation is then skipped.
			IOrgRelation? demandsRelation = null;

			switch (relation.Principal.OrgItemType)
			{
				case OrgItemType.Employee:
					switch (relation.Dependent.OrgItemType)
					{
						case OrgItemType.OrgUnit:
							demandsRelation = ConvertToEmployeeOrgUnitRelation(relation, org, orgView);
							break;
						case OrgItemType.Appointment:
							demandsRelation = ConvertToEmployeeAppointmentRelation(relation, org, orgView);
							break;
						case OrgItemType.Procuration:
							demandsRelation = ConvertToEmployeeProcurationRelation(relation, org, orgView);
							break;
						case OrgItemType.Employee:
							demandsRelation = ConvertToEmployeeEmployeeRelation(relation, org, orgView);
							break;
						case OrgItemType.OrgGroups:
							demandsRelation = ConvertToEmployeeOrgGroupRelation(relation, org, orgView);
							break;
					}

					break;

				case OrgItemType.Appointment:
					switch (relation.Dependent.OrgItemType)
					{
						case OrgItemType.OrgUnit:
							demandsRelation = ConvertToAppointmentOrgUnitRelation(relation, org, orgView);
							break;
						case OrgItemType.Appointment:
							demandsRelation = ConvertToAppointmentAppointmentRelation(relation, org, orgView);
							break;
					}

					break;

				// Staff position principals are replaced by one of that position's appointments;
				// these converters may return null.
				case OrgItemType.StaffPosition:
					switch (relation.Dependent.OrgItemType)
					{
						case OrgItemType.OrgUnit:
							demandsRelation = ConvertToStaffPositionOrgUnitRelation(relation, org, orgView);
							break;

						case OrgItemType.Appointment:
							demandsRelation = ConvertToStaffPositionAppointmentRelation(relation, org, orgView);
							break;
					}

					break;
			}

			if (demandsRelation is not null)
			{
				// The same relation instance is appended under its dependent, principal and type
				// ids, so all three indexes share objects.
				dependentIdsRelationsMap.GetOrAdd(relation.Dependent.Id, _ => []).Add(demandsRelation);
				principalIdsRelationsMap.GetOrAdd(relation.Principal.Id, _ => []).Add(demandsRelation);
				typeIdsRelationMap.GetOrAdd(relation.Type.Id, _ => []).Add(demandsRelation);
			}
		}

		// Ids with no converted relation get no entry, so callers see a missing key rather than an
		// empty collection.
		orgView.DependentIdsRelationsMap =
			new ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>>(dependentIdsRelationsMap.ToDictionary(x => x.Key, x => (IReadOnlyCollection<IOrgRelation>)x.Value));

		orgView.PrincipalIdsRelationsMap =
			new ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>>(principalIdsRelationsMap.ToDictionary(x => x.Key, x => (IReadOnlyCollection<IOrgRelation>)x.Value));

		orgView.TypeIdsRelationsMap =
			new ConcurrentDictionary<Guid, IReadOnlyCollection<IOrgRelation>>(typeIdsRelationMap.ToDictionary(x => x.Key, x => (IReadOnlyCollection<IOrgRelation>)x.Value));

		return Task.CompletedTask;
	}

	#region Converters

	/// <summary>
	/// Like the other converters, principal and dependent come from the view dictionaries keyed by
	/// the source item ids, so both must already be present there.
	/// </summary>
	private IOrgRelation ConvertToAppointmentOrgUnitRelation(Relation relation, Organization organization, DemandsOrganizationView orgView)
	{
		var demandRelation = new OrgRelation<Appointment, OrgUnit>
		{
			Id = relation.Id,
			Type = orgView.RelationTypes[relation.Type.Id],
			Principle = orgView.Appointments[relation.Principal.Id],
			Dependent = orgView.OrgUnits[relation.Dependent.Id]
		};
		return demandRelation;
	}

	private IOrgRelation ConvertToEmployeeOrgGroupRelation(Relation relation, Organization organization, DemandsOrganizationView orgView)
	{
		var demandRelation = new OrgRelation<Employee, OrgGroup>
		{
			Id = relation.Id,
			Type = orgView.RelationTypes[relation.Type.Id],
			Principle = orgView.Employees[relation.Principal.Id],
			Dependent = orgView.OrgGroups[relation.Dependent.Id]
		};
		return demandRelation;
	}

	public IOrgRelation ConvertToEmployeeOrgUnitRelation(Relation relation, Organization organization, DemandsOrganizationView orgView)
	{
		// The concrete subtype follows the runtime type of the source relation: coordinator and
		// time keeper relations carry their extra fields over, and any other relation becomes a
		// plain EmployeeOrgUnitRelation.
		EmployeeOrgUnitRelation demandRelation;

		switch (relation)
		{
			case OrgStructureCoordinatorRelation coordinatorRelation:
				demandRelation = new CoordinatorRelation
				{
					AllowSignDocument = coordinatorRelation.AllowSignDocument,
					AllowWorkWithOutgoingDocument = coordinatorRelation.AllowWorkWithOutgoingDocument
				};
				break;

			case OrgStructureTimeKeeperRelation timeKeeperRelation:
				demandRelation = new TimeKeeperRelation
				{
					Priority = timeKeeperRelation.Priority
				};
				break;

			default:
				demandRelation = new EmployeeOrgUnitRelation();
				break;
		}

		// Common fields are set after the switch so every subtype gets them the same way.
		demandRelation.Id = relation.Id;
		demandRelation.Type = orgView.RelationTypes[relation.Type.Id];
		demandRelation.Principle = orgView.Employees[relation.Principal.Id];
		demandRelation.Dependent = orgView.OrgUnits[relation.Dependent.Id];

		// For a deleted org unit, EmployeeAppointmentInOrgUnit is left unset.
		if (!demandRelation.OrgUnit.IsDeleted)
		{
			// Chooses among the employee's active appointments one placed in this unit itself, or
			// one whose operation unit has this unit among its ancestors in the source
			// organization; sorting by IsMain descending puts main appointments first. Example:
			// active appointments A, non-main in a child of U, and B, main in U, both match and B
			// is taken; with no match the result is null.
			demandRelation.EmployeeAppointmentInOrgUnit =
				demandRelation.Principle.Appointments.Where(x => x.IsActive).Where(x =>
						x.OrgUnit ==
						demandRelation.OrgUnit ||
						organization.OrgUnits[x.OperationOrgUnit.Id].
							GetAllParentOrgUnits().Any(u => u.Id == demandRelation.OrgUnit.Id))
					.OrderByDescending(x => x.IsMain)
					.FirstOrDefault();
		}

		return demandRelation;
	}

	private IOrgRelation ConvertToEmployeeAppointmentRelation(Relation relation, Organization organization, DemandsOrganizationView orgView)
	{
		OrgRelation<Employee, Appointment> demandRelation;

		// An assistance relation from the source keeps its security classification flag; a plain
		// relation whose type id is the assistant type still becomes an AssistanceRelation, with
		// that flag left at its default.
		if (relation is OrgStructureAssistanceRelation structureAssistanceRelation)
		{
			demandRelation = new AssistanceRelation
			{
				CanAccessSecurityClassificationDocuments = structureAssistanceRelation.CanAccessSecurityClassificationDocuments
			};
		}
		else
		{
			demandRelation = relation.Type.Id == OrgRelationType.AssistantEmployeeAndAppointmentId ? new AssistanceRelation() : new OrgRelation<Employee, Appointment>();
		}

		demandRelation.Id = relation.Id;
		demandRelation.Type = orgView.RelationTypes[relation.Type.Id];
		demandRelation.Principle = orgView.Employees[relation.Principal.Id];
		demandRelation.Dependent = orgView.Appointments[relation.Dependent.Id];

		return demandRelation;
	}

	private IOrgRelation ConvertToEmployeeProcurationRelation(Relation relation, Organization organization, DemandsOrganizationView orgView)
	{
		var demandRelation = new OrgRelation<Employee, Procuration>
		{
			Id = relation.Id,
			Type = orgView.RelationTypes[relation.Type.Id],
			Principle = orgView.Employees[relation.Principal.Id],
			Dependent = orgView.ProcurationById[relation.Dependent.Id]
		};
		return demandRelation;
	}

	private IOrgRelation ConvertToEmployeeEmployeeRelation(Relation relation, Organization organization, DemandsOrganizationView orgView)
	{
		var demandRelation = new OrgRelation<Employee, Employee>
		{
			Id = relation.Id,
			Type = orgView.RelationTypes[relation.Type.Id],
			Principle = orgView.Employees[relation.Principal.Id],
			Dependent = orgView.Employees[relation.Dependent.Id]
		};
		return demandRelation;
	}

	private IOrgRelation ConvertToAppointmentAppointmentRelation(Relation relation, Organization organization, DemandsOrganizationView orgView)
	{
		var demandRelation = new OrgRelation<Appointment, Appointment>
		{
			Id = relation.Id,
			Type = orgView.RelationTypes[relation.Type.Id],
			Principle = orgView.Appointments[relation.Principal.Id],
			Dependent = orgView.Appointments[relation.Dependent.Id]
		};
		return demandRelation;
	}

	private IOrgRelation? ConvertToStaffPositionAppointmentRelation(Relation relation, Organization organization, DemandsOrganizationView orgView)
	{
		var staffPositionAppointments = orgView.StaffPositionAppointments.GetOrDefault(relation.Principal.Id);
		// Active appointments sort first, then those with later To values; for example, an
		// inactive appointment with a later To loses to an active one with an earlier To.
		var staffPositionAppointment = staffPositionAppointments?.OrderByDescending(x => x.IsActive).ThenByDescending(x => x.To).FirstOrDefault();

		if (staffPositionAppointment is null)
		{
			// A null result makes Execute skip the relation, so it appears in none of the indexes.
			return null;
		}

		var demandRelation = new OrgRelation<Appointment, Appointment>
		{
			Id = relation.Id,
			Type = orgView.RelationTypes[relation.Type.Id],
			Principle = staffPositionAppointment,
			Dependent = orgView.Appointments[relation.Dependent.Id]
		};

		return demandRelation;
	}

	private IOrgRelation? ConvertToStaffPositionOrgUnitRelation(Relation relation, Organization organization, DemandsOrganizationView orgView)
	{
		var staffPositionAppointments = orgView.StaffPositionAppointments.GetOrDefault(relation.Principal.Id);
		// Same selection as the staff position to appointment converter: active first, then latest
		// To, and null when none is found.
		var staffPositionAppointment = staffPositionAppointments?.OrderByDescending(x => x.IsActive).ThenByDescending(x => x.To).FirstOrDefault();

		if (staffPositionAppointment is null)
		{
			return null;
		}

		var demandRelation = new OrgRelation<Appointment, OrgUnit>
		{
			Id = relation.Id,
			Type = orgView.RelationTypes[relation.Type.Id],
			Principle = staffPositionAppointment,
			Dependent = orgView.OrgUnits[relation.Dependent.Id]
		};

		return demandRelation;
	}

	#endregion
}
