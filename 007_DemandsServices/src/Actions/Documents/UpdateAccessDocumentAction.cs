/*
 * Edits the set of employees added by hand to a document's access list. FillBlank pre-fills the
 * command's Accessors with the hand-added entries the profile may edit. Validate rejects requested
 * accessors who already hold access through some other objective. Execute drops editable
 * hand-added entries missing from Accessors, then adds an AddedByUser entry, granted by the
 * profile's employee, for each accessor not yet in the access list. CanEdit allows an entry's
 * granter, the document's author, or the boss of the author's org unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Actions.Documents
{
	public sealed class UpdateAccessDocumentAction : UpdateAccessDocumentAction<Document> { }

	public abstract class UpdateAccessDocumentAction<TDocument> : DocumentAction<UpdateAccessDocumentCommand, TDocument>
		where TDocument : Document
	{
		protected override void Execute(UpdateAccessDocumentCommand args, TDocument document)
		{
			// Only editable AddedByUser entries are removal candidates, so entries of other
			// objectives, and hand-added entries the profile cannot edit, stay even when absent
			// from Accessors.
			List<DocumentAccessPermission> removedAccessPermissions = args.Document.GetEmployeeAccessList()
				.Where(x => x.Objective == DocumentAccessObjective.AddedByUser)
				.Where(x => !args.Accessors.Contains(x.ReceiverEmployee))
				.Where(x => CanEdit(document, args.Profile, x))
				.ToList();

			args.Document.AccessList.RemoveRange(removedAccessPermissions);

			args.RemovedAccessPermissions = removedAccessPermissions;

			// Except compares against the whole updated AccessList and also drops duplicates. For
			// example, Accessors [A, B, B] with A already listed yields one new entry, for B.
			List<DocumentAccessPermission> addedAccessPermissions = args.Accessors
				.Except(args.Document.AccessList.Select(x => x.ReceiverEmployee))
				.Select(x => CreateAccessPermission(args.Profile.Employee, x))
				.ToList();

			args.Document.AccessList.AddRange(addedAccessPermissions);
			args.AddedAccessPermissions = addedAccessPermissions;
		}

		protected override void Validate(UpdateAccessDocumentCommand args, TDocument document)
		{
			// Requested employees who already hold an entry whose objective is not AddedByUser.
			List<Employee> existingAccessors = args.Document.GetEmployeeAccessList()
				.Where(x => x.Objective != DocumentAccessObjective.AddedByUser)
				.Select(x => x.ReceiverEmployee)
				.Intersect(args.Accessors)
				.ToList();

			IEnumerable<Employee> allowedAccessors = args.Document.GetEmployeeAccessList()
				.Where(x => x.Objective == DocumentAccessObjective.AddedByUser)
				.Select(x => x.ReceiverEmployee);

			// Employees who also have an AddedByUser entry are taken out; validation fails only if
			// anyone is left.
			IEnumerable<Employee> validAccessors = existingAccessors.Except(allowedAccessors);
			if (!validAccessors.Any())
				return;

			string message = "сделующие пользователи уже имеют доступ к записке:";
			// Appends each name in existingAccessors to the message, each followed by a semicolon.
			message = existingAccessors.Aggregate(message, (x, y) => x + " " + y.GetFullName() + ";");

			throw new ValidationException(message);
		}

		protected override void FillBlank(UpdateAccessDocumentCommand command, TDocument document)
		{
			// Only entries the profile can edit are pre-filled, so entries it cannot edit never
			// show up and Execute leaves them alone.
			var accessors = command.Document.GetEmployeeAccessList()
				.Where(x => x.Objective == DocumentAccessObjective.AddedByUser)
				.Where(x => CanEdit(document, command.Profile, x))
				.Select(x => x.ReceiverEmployee)
				.ToList();

			command.Accessors.AddRange(accessors);
		}

		protected virtual bool CanExecuteSecurityClassificationCheck(Document document, Profile profile)
		{
			// True only for Unclassified documents; derived actions may override this rule.
			return document.SecurityClassification == SecurityClassification.Unclassified;
		}

		private DocumentAccessPermission CreateAccessPermission(Employee granter, Employee receiver)
		{
			return new DocumentAccessPermission
			{
				Date = SystemTime.Now,
				Objective = DocumentAccessObjective.AddedByUser,
				ReceiverEmployee = receiver,
				Granter = granter
			};
		}

		private bool CanEdit(TDocument document, Profile profile, DocumentAccessPermission accessDelegation)
			=> IsGranter(accessDelegation, profile) || IsCreator(document, profile) || IsBossOfCreator(document, profile);

		private static bool IsGranter(DocumentAccessPermission accessDelegation, Profile profile)
			=> accessDelegation.Granter.Id == profile.Employee.Id;

		private static bool IsCreator(TDocument demand, Profile profile)
			=> demand.AuthorProfile.Appointment == profile.Appointment;

		private static bool IsBossOfCreator(TDocument demand, Profile profile)
			=> profile.Appointment == demand.AuthorProfile.Appointment.OrgUnit.BossAppointment;
	}
}
