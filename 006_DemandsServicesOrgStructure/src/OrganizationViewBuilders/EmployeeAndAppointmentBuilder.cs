/*
 * A view-builder step that runs after OrgUnitBuilder and turns each person of the organization
 * into an Employee with contracts, facsimiles and certificates. It also turns each of that
 * person's appointments into a view Appointment, registered on the employee, by id and by staff
 * position. Employees are indexed by id, and by email, domain login and external id where these
 * are present. While walking active appointments it gathers secretary-to-boss staff position
 * pairs, and a second pass turns them into appointment pairs once every appointment is in the
 * view.
 */
using Demands.Common;
using Demands.Core.Model.Organization;
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OrgStructure.Model;
using EmployeeContractOrgStructure = OrgStructure.Model.EmployeeContract;
using Appointment = Demands.Core.Model.Organization.Appointment;
using EmployeeContract = Demands.Core.Model.Organization.EmployeeContract;
using Facsimile = Demands.Core.Model.Organization.Facsimile;

namespace Demands.Services.OrgStructure.OrganizationViewBuilders
{
	public class EmployeeAndAppointmentBuilder : IDemandsOrganizationViewBuilder
	{
		public bool IsDependentOn(Solo.Toolbox.Chains.IChainStep step)
		{
			return step is OrgUnitBuilder;
		}
		public Task Execute(DemandsOrganizationViewBuilderContext context)
		{
			DemandsOrganizationView orgView = context.OrgView;
			Organization orgStructureOrganization = context.Organization;
			// Maps a secretary's staff position to a boss position; TryAdd keeps the first boss
			// found when one secretary position serves several.
			var secretariesBosses = new Dictionary<StaffPosition, StaffPosition>();
			foreach (Person person in orgStructureOrganization.People)
			{
				var employeeContracts = new List<EmployeeContract>();
				// Lets each appointment of this person find the contract it belongs to; Add throws
				// if one appointment id is listed under two of the person's contracts.
				var employeeContractByAppointmentId = new Dictionary<Guid, EmployeeContract>();
				foreach (EmployeeContractOrgStructure orgStructureEmployeeContract in person.EmployeeContracts)
				{
					var demandsContract = new EmployeeContract
					{
						Id = orgStructureEmployeeContract.Id,
						ExternalId = orgStructureEmployeeContract.ExternalId,
						Date = orgStructureEmployeeContract.Date,
						Number = orgStructureEmployeeContract.Number,
						IsEdmsAccepted = orgStructureEmployeeContract.IsEdmsAccepted
					};
					orgStructureEmployeeContract.Appointments.ForEach(x => employeeContractByAppointmentId.Add(x.Id, demandsContract));
					employeeContracts.Add(demandsContract);
				}
				// AuthEmail takes precedence over Email when set. A phone entry may hold several
				// numbers separated by ';', so "111;222" yields two entries. Only the first
				// file-type facsimile is kept, and phrase facsimiles are grouped by their text,
				// keeping the first one for each phrase.
				var employee = new Employee(person.Id)
				{
					ExternalId = person.ExternalId,
					FirstName = person.FirstName,
					MiddleName = person.MiddleName,
					LastName = person.LastName,
					Email = person.AuthEmail != null ? person.AuthEmail : person.Email,
					DateOfBirth = person.DateOfBirth,
					Phones = person.Phones.SelectMany(x => x.Split(';')).ToList(),
					Locations = person.Locations.ToList(),
					Gender = ConvertGender(person.Gender),
					SecurityClearance = ConvertSecurityClearance(person.SecurityClearance),
					DomainId = person.DomainId,
					DomainLogin = person.DomainLogin,
					TabelNumber = person.TabelNumber,
					Snils = person.Snils,
					AvatarUrl = person.AvatarCropUrl,
					Facsimile = person.Facsimiles.Where(x => x.ValueType == FacsimileValueType.File).Select(Convert).FirstOrDefault(),
					FacsimileByPhrase = person.Facsimiles.Where(x => x.ValueType == FacsimileValueType.Phrase).GroupBy(x => x.ValueText).ToDictionary(x => x.Key, x => x.Select(Convert).FirstOrDefault()),
					LaborProtectionCertificates = person.Certificates.Where(x => x.Type == CertificateType.LaborProtection).Select(x => new LaborProtectionCertificate { Number = x.Number, IssueDate = x.IssueDate, ExpirationDate = x.ExpirationDate }).ToList(),
					Contracts = employeeContracts
				};
				foreach (global::OrgStructure.Model.Appointment orgStructureAppointment in person.Appointments)
				{
					// A To date later than today becomes null, so a future end reads as
					// open-ended: today plus five days gives null, while yesterday stays. The
					// staff position's org unit must already be in orgView.OrgUnits for the
					// OperationOrgUnit lookup.
					var appointment = new Appointment(orgStructureAppointment.Id)
					{
						ExternalId = orgStructureAppointment.ExternalId,
						Employee = employee,
						From = orgStructureAppointment.From,
						To = orgStructureAppointment.To > SystemTime.Today ? null : orgStructureAppointment.To,
						PostName = orgStructureAppointment.StaffPosition.PostName?.Capitalize(),
						ShortPostName = GetShortPostName(orgStructureAppointment),
						Category = orgStructureAppointment.StaffPosition.Category,
						IsLongHours = orgStructureAppointment.IsLongHours,
						IsTemporary = orgStructureAppointment.Type == AppointmentType.Temporal,
						StaffPositionId = orgStructureAppointment.StaffPosition.Id,
						IsManager = orgStructureAppointment.StaffPosition.IsManager,
						TabelNumber = orgStructureAppointment.TabelNumber,
						EmployeeContract = employeeContractByAppointmentId.GetOrDefault(orgStructureAppointment.Id),
						OperationOrgUnit = orgView.OrgUnits[orgStructureAppointment.StaffPosition.OrgUnit.Id]
					};
					employee.Appointments.Add(appointment);
					orgView.Appointments.Add(appointment.Id, appointment);
					// GetOrAdd creates the staff position's list on first use, so several
					// appointments to one position share a single list.
					orgView.StaffPositionAppointments.GetOrAdd(appointment.StaffPositionId, _ => new List<Appointment>()).Add(appointment);
					// Only active appointments contribute: each secretary position of this boss
					// position is paired with it.
					if (orgStructureAppointment.IsActive())
					{
						orgStructureAppointment.StaffPosition.GetSecretaries().ForEach(x => secretariesBosses.TryAdd(x, orgStructureAppointment.StaffPosition));
					}
				}
				if (person.MainAppointment != null)
				{
					// Single throws unless exactly one of the employee's appointments has the main
					// appointment's id. Having a main appointment is also what turns on avatar
					// viewing.
					employee.MainAppointment = employee.Appointments.Single(x => x.Id == person.MainAppointment.Id);
					employee.CanViewAvatars = true;
				}
				orgView.Employees.Add(employee.Id, employee);
				// Fired employees are left out of the email and domain login maps, and TryAdd
				// keeps the first employee when two share an address or login; the external-id map
				// includes fired employees too.
				if (employee.Email != null && !employee.IsFired)
				{
					orgView.EmailEmployeeMap.TryAdd(employee.Email, employee);
				}
				if (!employee.DomainLogin.IsNullOrEmpty() && !employee.IsFired)
				{
					orgView.DomainLoginEmployeeMap.TryAdd(employee.DomainLogin, employee);
				}
				if (!employee.ExternalId.IsNullOrEmpty())
				{
					orgView.ExternalIdEmployeeMap.TryAdd(employee.ExternalId, employee);
				}
			}
			// Runs after every person is processed, so both appointments are already in
			// orgView.Appointments; a pair is recorded only when the secretary position currently
			// has an active appointment.
			foreach (var (substitutedPosition, substitutingPosition) in secretariesBosses)
			{
				global::OrgStructure.Model.Appointment substitutedAppointment = substitutedPosition.Appointment;
				if (substitutedAppointment != null && substitutedAppointment.IsActive())
				{
					global::OrgStructure.Model.Appointment substitutingAppointment = substitutingPosition.Appointment;
					orgView.SecretariesBosses.TryAdd(orgView.Appointments[substitutedAppointment.Id], orgView.Appointments[substitutingAppointment.Id]);
				}
			}
			return Task.CompletedTask;
		}
		private static Facsimile Convert(global::OrgStructure.Model.Facsimile facsimile)
		{
			return new Facsimile { Value = facsimile.Value, Baseline = facsimile.Baseline, Width = facsimile.Width, Height = facsimile.Height };
		}
		/// <summary>
		/// Any value other than Man or Woman throws, so every person must carry one of these two.
		/// </summary>
		private static Core.Model.Organization.Gender ConvertGender(global::OrgStructure.Model.Gender gender)
		{
			switch (gender)
			{
				case global::OrgStructure.Model.Gender.Man: return Core.Model.Organization.Gender.Man;
				case global::OrgStructure.Model.Gender.Woman: return Core.Model.Organization.Gender.Woman;
				default: throw new ArgumentOutOfRangeException(nameof(gender));
			}
		}
		/// <summary>
		/// Maps the four known clearance levels one to one; any other value throws.
		/// </summary>
		private static Core.Model.SecurityClearance ConvertSecurityClearance(global::OrgStructure.Model.SecurityClearance securityClearance)
		{
			switch (securityClearance)
			{
				case global::OrgStructure.Model.SecurityClearance.AccessLevel1: return Core.Model.SecurityClearance.AccessLevel1;
				case global::OrgStructure.Model.SecurityClearance.AccessLevel2: return Core.Model.SecurityClearance.AccessLevel2;
				case global::OrgStructure.Model.SecurityClearance.AccessLevel3: return Core.Model.SecurityClearance.AccessLevel3;
				case global::OrgStructure.Model.SecurityClearance.Unknown: return Core.Model.SecurityClearance.Unknown;
				default: throw new ArgumentOutOfRangeException(nameof(securityClearance));
			}
		}
		/// <summary>
		/// Drops a " 1 категории", " 2 категории" or " 3 категории" part, so "инженер 2 категории"
		/// becomes "инженер". A name ending in "категории" with any other number comes back
		/// unchanged. Unlike PostName, the result is not capitalized.
		/// </summary>
		private string GetShortPostName(global::OrgStructure.Model.Appointment appointment)
		{
			var postName = appointment.StaffPosition.PostName;
			if (postName != null && postName.EndsWith("категории"))
			{
				return new System.Text.StringBuilder(appointment.StaffPosition.PostName).Replace(" 1 категории", "").Replace(" 2 категории", "").Replace(" 3 категории", "").ToString();
			}
			return postName;
		}
	}
}
