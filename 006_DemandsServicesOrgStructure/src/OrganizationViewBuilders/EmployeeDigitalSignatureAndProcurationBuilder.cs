/*
 * A view-builder step that runs after SetOrgUnitBossAppointmentBuilder and adds digital signatures
 * and procurations to employees already in the view. A first pass over people converts each
 * person's signatures into a shared map by id and collects the procurations each person granted. A
 * second pass converts those procurations, links each to its granter, proxy and granter
 * organization, and indexes them by id and by number. Splitting the work into two passes lets a
 * procuration point to a signature held by any person.
 */
using Demands.Core.Model.Organization;
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OrgStructure.Model;
using OrgUnit = Demands.Core.Model.Organization.OrgUnit;
using ProcurationAuthority = Demands.Core.Model.Organization.ProcurationAuthority;
using Procuration = OrgStructure.Model.Procuration;

namespace Demands.Services.OrgStructure.OrganizationViewBuilders
{
	public class EmployeeDigitalSignatureAndProcurationBuilder : IDemandsOrganizationViewBuilder
	{
		public bool IsDependentOn(Solo.Toolbox.Chains.IChainStep step)
		{
			return step is SetOrgUnitBossAppointmentBuilder;
		}

		public Task Execute(DemandsOrganizationViewBuilderContext context)
		{
			DemandsOrganizationView orgView = context.OrgView;
			Organization orgStructureOrganization = context.Organization;
			var orgStructureProcurations = new List<Procuration>();
			var digitalSignatureMap = new Dictionary<Guid, EmployeeDigitalSignature>();
			foreach (Person person in orgStructureOrganization.People)
			{
				Employee employee = orgView.Employees[person.Id];
				// People with no signatures get an empty array instead of a new list.
				employee.DigitalSignatures =
					person.DigitalSignatures.Any()
					? person.DigitalSignatures.Select(
						x => new EmployeeDigitalSignature
						{
							Id = x.Id,
							SerialNumber = x.SerialNumber,
							ValidFromDate = x.ValidFromDate,
							ValidToDate = x.ValidToDate,
							CertificateOwner = x.CertificateOwner.Convert(),
							Employee = employee,
							Organization = x.Organization == null ? null : orgView.OrgUnits[x.Organization.Id]
						})
						.ToList()
					: Array.Empty<EmployeeDigitalSignature>();
				// Signature ids must be unique across all people, because Add throws on a repeated
				// key.
				employee.DigitalSignatures.ForEach(x => digitalSignatureMap.Add(x.Id, x));
				orgStructureProcurations.AddRange(person.GranterProcurations);
			}
			foreach (Procuration orgStructureProcuration in orgStructureProcurations)
			{
				Employee procurationGranter = orgView.Employees[orgStructureProcuration.Granter.Id];
				Employee procurationProxy = orgView.Employees[orgStructureProcuration.Proxy.Id];
				OrgUnit procurationGranterOrganization = orgView.OrgUnits[orgStructureProcuration.GranterOrganization.Id];
				// A signature that was not converted leaves DigitalSignature null instead of
				// failing. ManualAccessList scans every relation of the organization for each
				// procuration and takes the principal employees of access-receiver relations whose
				// dependent is this procuration.
				var procuration = new Core.Model.Organization.Procuration
				{
					Id = orgStructureProcuration.Id,
					Number = orgStructureProcuration.Number,
					InternalNumber = orgStructureProcuration.InternalNumber,
					IssueDate = orgStructureProcuration.IssueDate,
					ExpirationDate = orgStructureProcuration.ExpirationDate,
					RevocationDate = orgStructureProcuration.RevocationDate,
					DeactivationTime = orgStructureProcuration.DeactivationTime,
					ProofFileId = orgStructureProcuration.ProofFileId,
					GranterSignatureFileId = orgStructureProcuration.GranterSignatureFileId,
					DigitalSignature = orgStructureProcuration.DigitalSignature == null ? null : digitalSignatureMap.GetOrDefault(orgStructureProcuration.DigitalSignature.Id),
					GranterOrganization = procurationGranterOrganization,
					Granter = procurationGranter,
					Proxy = procurationProxy,
					Authorities = orgStructureProcuration.Authorities.Select(x => new ProcurationAuthority { Code = x.Code, Description = x.Description }).ToList(),
					ManualAccessList = orgStructureOrganization.Relations.Where(x => x.Type.Id == RelationType.AccessReceiverProcurationId)
																		 .Where(x => x.Dependent.Id == orgStructureProcuration.Id)
																		 .Select(x => orgView.Employees[x.Principal.Id])
																		 .ToList()
				};
				procurationGranter.GranterProcurations.Add(procuration);
				procurationProxy.ProxyProcurations.Add(procuration);
				procurationGranterOrganization.Procurations.Add(procuration);
				// Setting through the indexer means a repeated procuration id overwrites the
				// earlier entry.
				orgView.ProcurationById[procuration.Id] = procuration;
				// Procurations that share a number all stay listed: a second procuration B with
				// the same number as A turns [A] into a new array [A, B].
				orgView.ProcurationsByNumber.AddOrUpdate(
					procuration.Number,
					_ => new[] { procuration },
					(_, x) => x.Append(procuration).ToArray()
				);
			}
			return Task.CompletedTask;
		}
	}
}
