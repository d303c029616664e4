/*
 * Checks and prepares a new document before it is sent to approval. CanExecute decides whether the
 * current profile may act; ValidateAsync checks any number the caller supplied and then runs the
 * document-level checks. Execute assigns the number and creation date before handing over to the
 * base action. The document checks cover content fields, every kind of approval slot, duplicate or
 * conflicting members, inactive approvers and implementation task numbers. The per-approver
 * methods return false with an error text, ValidateApprovement turns that into a
 * ValidationException, and the first failure stops validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
	public class SendToApprovementDocumentAction :
		SendToApprovementBaseDocumentAction
		<SendToApprovementDocumentCommand>,
		ISendToApprovementDocumentAction
	{
		/// <summary>
		/// Looked up through Service on every access rather than held in a field.
		/// </summary>
		protected IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();
		private ApprovementConfiguration Config => Service<ApprovementConfiguration>.GetInstance();

		/// <summary>
		/// All three conditions must hold: Clerk permission, a document still in the New state, and
		/// the acting profile's appointment equal to the author's appointment.
		/// </summary>
		protected sealed override bool CanExecute(
			Core.Model.Documents.Document document, Profile profile, IProfileContext context)
		{
			if (!context.Permissions.Contains(ProfilePermission.Clerk))
			{
				return false;
			}

			if (document.State != DocumentState.New)
			{
				return false;
			}

			if (document.AuthorProfile.Appointment == profile.Appointment)
			{
				return true;
			}

			return false;
		}

		protected override void Execute(SendToApprovementDocumentCommand args)
		{
			// A supplied number is parsed with ParseExact; ValidateAsync checks the same string
			// with IsValid and for an existing document. Without a supplied number, a new one
			// comes from DemandNumberProvider.
			args.Document.Number = args.DocumentNumber != null ? DocumentNumber.ParseExact(args.DocumentNumber) : 
				DemandNumberProvider.GetNewNumber();

			args.Document.CreateDate = SystemTime.Now;

			// Number and creation date are set first, so the base action already sees them on the
			// document.
			base.Execute(args);
		}

		/// <summary>
		/// Sealed pass-through; the document checks run from the async path instead.
		/// </summary>
		protected sealed override void Validate(SendToApprovementDocumentCommand args)
		{
			base.Validate(args);
		}

		protected sealed override async Task ValidateAsync(SendToApprovementDocumentCommand args)
		{
			// A null number means one will be generated in Execute, so format and uniqueness are
			// not checked.
			if (args.DocumentNumber != null)
			{
				if (!DocumentNumber.IsValid(args.DocumentNumber))
				{
					throw new ValidationException($"Номер документа {args.DocumentNumber} неправильный");
				}

				if ((await DocumentStorage.GetInfoByNumber(args.DocumentNumber)) != null)
				{
					throw new ValidationException($"Документ с номером {args.DocumentNumber} уже существует");
				}
			}

			await ValidateAsync(args.Document, args);
		}

		/// <summary>
		/// Overridable async hook that by default just runs the synchronous document checks.
		/// </summary>
		protected virtual Task ValidateAsync(Core.Model.Documents.Document document, SendToApprovementDocumentCommand args)
		{
			Validate(document, args);

			return Task.CompletedTask;
		}

		protected virtual void Validate(Core.Model.Documents.Document document, SendToApprovementDocumentCommand args)
		{
			// A missing deadline is allowed; a deadline with a year before 1990 is rejected.
			if (document.Deadline.HasValue && document.Deadline.Value.Year < 1990)
			{
				throw new ValidationException("Выберите более поздний крайний срок");
			}

			if (document.Title.IsNullOrWhiteSpace())
			{
				throw new ValidationException("Введите тему");
			}

			if (document.Text.IsNullOrWhiteSpace())
			{
				throw new ValidationException("Введите текст");
			}

			if (document.Attachments.Any(x => !x.IsFileNameValid()))
			{
				throw new ValidationException("Название вложения отсутствует или задано некорректно");
			}

			// Approval slots are checked before implementation task numbers.
			ValidateApprovement(document);
			ValidateImplementation(document);
		}

		/// <summary>
		/// Runs last in ValidateApprovement, so structural errors are reported before an inactive
		/// owner.
		/// </summary>
		protected void ValidateIsActiveApprovers(Core.Model.Documents.Document document)
		{
			var invActiveApprover = document.Approvement.FirstOrDefault(x => !x.Owner.IsActive);

			if (invActiveApprover is not null)
			{
				throw new ValidationException($"Назначение согласующего {invActiveApprover.Owner} не действительно");
			}
		}

		protected virtual void ValidateApprovement(Core.Model.Documents.Document document)
		{
			// Checks run in this order: inner employees, inner chief, outer approvers, ratifier,
			// receivers, then member conflicts and inactive owners.
			document.GetInnerEmployeesApprovementSlots()
				.ForEach(x =>
				{
					if (!ValidateInnerEmployeeApprover(x.Owner, document.AuthorProfile, out var error))
					{
						throw new ValidationException(error);
					}
				});
			var innerChiefApprover = document.GetInnerChiefApprovementSlot();
			// The chief is null when the document has no inner chief slot;
			// ValidateInnerChiefApprover decides whether that is allowed.
			if (!ValidateInnerChiefApprover(
					document.Type, innerChiefApprover?.Owner, document.GetReceivers(), document.GetInnerEmployeesApprovementSlots().Select(x => x.Owner),
					document.AuthorProfile, out var error1))
			{
				throw new ValidationException(error1);
			}

			document.GetOuterApprovementSlots()
				.ForEach(x =>
				{
					if (!ValidateOuterApprover(x.Owner, document.AuthorProfile, out var error))
					{
						throw new ValidationException(error);
					}
				});
			var ratifierSlot = document.GetRatifierApprovementSlot();
			// The ratifier is optional and is only checked when its slot exists.
			if (ratifierSlot != null
				&& !ValidateRatifier(ratifierSlot.Owner, document.GetReceivers(), document.AuthorProfile, out var error2))
			{
				throw new ValidationException(error2);
			}

			document.GetReceiverApprovementSlots()
				.ForEach(x =>
				{
					if (!ValidateReceiver(x.Owner, document.AuthorProfile, out var error))
					{
						throw new ValidationException(error);
					}
				});
			ValidateMembers(document);
			ValidateIsActiveApprovers(document);
		}

		protected virtual void ValidateMembers(Core.Model.Documents.Document document)
		{
			var innerApprovers = document.GetInnerApprovementSlots().Select(x => x.Owner).ToList();
			// Duplicates are found by comparing counts. For example, owners [A, B, A] give 3
			// against 2 distinct, so validation fails.
			if (innerApprovers.Count != innerApprovers.Distinct().Count())
			{
				throw new ValidationException(
					"Не должно быть повторяющихся участников во внутреннем согласовании");
			}

			var outerApprovers = document.GetOuterApprovementSlots().Select(x => x.Owner).ToList();
			var ratifierSlot = document.GetRatifierApprovementSlot();
			if (ratifierSlot != null && outerApprovers.Contains(ratifierSlot.Owner))
			{
				throw new ValidationException(
					"Утверждающий не может быть включён во внешнее согласование");
			}

			if (outerApprovers.Count != outerApprovers.Distinct().Count())
			{
				throw new ValidationException(
					"Не должно быть повторяющихся участников во внешнем согласовании");
			}

			var receivers = document.GetReceivers();
			// With no ratifier slot, the compared value is null, so no non-null receiver matches.
			if (receivers.Any(x => ratifierSlot?.Owner == x))
			{
				throw new ValidationException(
					"Получатель не может быть утверждающим");
			}

			// Runs after the ratifier check, so an empty list passes the check above and fails
			// here.
			if (receivers.IsEmpty())
			{
				throw new ValidationException(
					"Должен быть указан хотя бы 1 адресат");
			}

			if (receivers.Count != receivers.Distinct().Count())
			{
				throw new ValidationException(
					"Не должно быть повторяющихся участников среди получателей");
			}
		}

		public virtual bool ValidateRatifier(
			Appointment ratifier, IEnumerable<Appointment> receivers, Profile profile,
			out string error)
		{
			error = null;

			var ids = receivers.Select(x => x.Id).ToList();
			// Collects the supervisors of all receivers together.
			var supervisors = AppointmentService.GetSupervisors(ids);

			// Applies only when the configuration flag is set. If the ratifier is not in the
			// combined supervisors, each receiver's own supervisors are searched. If every
			// receiver's supervisors contain the ratifier, FirstOrDefault returns Guid.Empty and
			// the check passes. Otherwise the first receiver id that lacks the ratifier is named
			// in the error.
			if (Config.RatifierIsSupervisorOfReceivers && !supervisors.Contains(ratifier))
			{
				var id = ids.FirstOrDefault(x => !AppointmentService.GetSupervisors(x).Contains(ratifier));
				if (id == Guid.Empty)
				{
					return true;
				}

				error = $"Утверждающий {ratifier} не является руководителем " +
					$"для адресата {id}";
				return false;
			}

			return true;
		}

		public bool ValidateInnerEmployeeApprover(
			Appointment innerEmployeeApprover, Profile profile,
			out string error)
		{
			error = null;
			// Compares OrgUnit here, while the outer and receiver checks use OperationOrgUnit.
			var orgUnit = profile.Appointment.OrgUnit;
			var innerEmployeeOrgUnit = innerEmployeeApprover.OrgUnit;

			if (orgUnit != innerEmployeeOrgUnit)
			{
				error = $"Внутренней согласующий {innerEmployeeApprover} из {innerEmployeeOrgUnit}, а автор документа" +
					$" из {orgUnit} внутренний согласующий и автор документа" +
					"должны принадлежать к одной структурной единице";
				return false;
			}

			return true;
		}

		public virtual bool ValidateInnerChiefApprover(
			DocumentType documentType, Appointment innerChiefApprover, IEnumerable<Appointment> receiversApprovers, IEnumerable<Appointment> innerEmployeeApprovers,
			Profile profile, out string error)
		{
			error = null;
			var receiversApproversList = receiversApprovers.ToList();
			// With no receivers, no chief check is made and any value passes.
			if (receiversApproversList.Any())
			{
				// Leaving out the inner chief is allowed only for an author who is a top manager.
				if (innerChiefApprover == null && !profile.Appointment.IsTopManager())
				{
					error = $"Не указывать внутреннего начальника в согласовании можно только, если автор состоит в топ менеджменте";
					return false;
				}

				// The expected chiefs come from the document type, based on the author, the
				// receivers' operational units and the inner employee approvers.
				var innerChiefApprovers = documentType.GetInnerChiefApprovers(
					profile, 
					receiversApproversList.Select(x => x.OperationOrgUnit), 
					innerEmployeeApprovers);

				// Passes when no chief is expected and none is given, or when the given chief is
				// expected. For example, expected [] with chief X fails, and expected [C] with no
				// chief also fails, even for a top manager.
				if (!(innerChiefApprovers.IsEmpty() && innerChiefApprover == null) &&
				    !innerChiefApprovers.Contains(innerChiefApprover))
				{
					error = $"Главный во внутреннем согласовании - {innerChiefApprover}, но " +
					        $" ожидается - {innerChiefApprovers.Select(x => x.ToString()).ToCommaSeparatedString()}";
					return false;
				}
			}

			return true;
		}

		public virtual bool ValidateOuterApprover(Appointment outerApprover, Profile profile, out string error)
		{
			error = null;

			var appointment = profile.Appointment;
			if (outerApprover == appointment)
			{
				error = "Вы не можете назначить себя внешним согласующим";
				return false;
			}

			if (!outerApprover.IsManager)
			{
				error = $"Внешний согласующий {outerApprover} должен быть в руководстве " +
					"организационной единицы";
				return false;
			}

			var orgUnit = appointment.OperationOrgUnit;
			var outerApproverOrgUnit = outerApprover.OperationOrgUnit;

			// An approver in a top-level org unit may share the author's operational unit; any
			// other approver must come from a different one.
			if (!outerApprover.IsInTopLevelOrgUnit() && orgUnit == outerApproverOrgUnit)
			{
				error = $"Внешний согласующий {outerApprover} из {outerApproverOrgUnit}, а автор документа" +
					$" из {orgUnit} внешний согласующий и автор документа" +
					"не должны принадлежать к одной структурной единице";
				return false;
			}

			return true;
		}

		public virtual bool ValidateReceiver(
			Appointment receiver, Profile profile,
			out string error)
		{
			error = null;

			var appointment = profile.Appointment;
			if (receiver == appointment)
			{
				error = "Вы не можете назначить себя адресатом";
				return false;
			}

			// A receiver must be either a top manager or a boss.
			if (!receiver.IsTopManager() && !receiver.IsBoss())
			{
				var orgUnit = receiver.OperationOrgUnit;
				error = $"Адресат {receiver} должен быть начальником " +
					$"организационной единицы {orgUnit}";
				return false;
			}

			return true;
		}

		private void ValidateImplementation(Core.Model.Documents.Document document)
		{
			// Blank task numbers are ignored. Task numbers "1", "1" and "" fail because "1"
			// repeats, while "" and "" pass.
			if (document.ImplementationTasks.Where(x => !x.Number.IsNullOrWhiteSpace()).GroupBy(x => x.Number).Any(x => x.Count() > 1))
			{
				throw new ValidationException("Укажите уникальные номера задач");
			}
		}
	}
}
