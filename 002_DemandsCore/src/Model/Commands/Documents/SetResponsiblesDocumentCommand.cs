using System;
using System.Collections.Generic;

using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда устанавливает ответственных документа
	/// </summary>
	public class SetResponsiblesDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Распределимый слот поручения
		/// </summary>
		public ImplementationSlot Slot { get; set; }

		/// <summary>
		/// Делегирование, на основе которого создаются делегирования
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public ImplementationDelegation GranterDelegation { get; set; }

		/// <summary>
		/// Ответственные
		/// </summary>
		public List<Responsible> Responsibles { get; set; } = new List<Responsible>();

		/// <summary>
		/// Ответственные, переадресаые другому должностному лицу
		/// </summary>
		public List<ImplementationDelegation> RemovedDelegations { get; set; } = new List<ImplementationDelegation>();

		/// <summary>
		/// Признак того, что новые делегирования нужно взять сразу в работе и инициировать остальные слоты поручения
		/// </summary>
		public bool AutoImplement { get; set; }

		/// <summary>
		/// Новые делегирования
		/// </summary>
		public List<ImplementationDelegation> NewDelegations { get; set; } = new List<ImplementationDelegation>();

		/// <summary>
		/// Признак того, что созданы автоделегирования должностными лицами дающего делегирование
		/// </summary>
		public bool IsAutoDelegation { get; set; }

		/// <summary>
		/// Describes one responsible person, built either from scratch or from an existing
		/// delegation. Appointment, OrgUnit and OrgGroup come from separate sources and none of
		/// them is required.
		/// </summary>
		public class Responsible
		{
			/// <summary>
			/// Each new Responsible gets a fresh identifier by default. The delegation constructor
			/// overwrites it with the existing delegation's Id, so a Responsible built from a
			/// delegation keeps that delegation's identity.
			/// </summary>
			public Guid DelegationId { get; set; } = Guid.NewGuid();

			public Appointment Appointment { get; set; }

			public OrgUnit OrgUnit { get; set; }

			public OrgGroup OrgGroup { get; set; }

			public DateTime? Deadline { get; set; }

			public string DelegationTitle { get; set; }

			public string DelegationText { get; set; }

			public string Comment { get; set; }

			/// <summary>
			/// Признак того, что ответственный может взять поручение сразу в работу
			/// </summary>
			public bool AllowImplement { get; set; }

			/// <summary>
			/// Признак того, что ответственный может делегировать поручение от имени дающего делегирование
			/// </summary>
			public bool AllowDelegateOnBehalfOfGranter { get; set; }

			public Responsible()
			{
			}

			/// <summary>
			/// A null delegation throws. A delegation without a Task leaves the title and text
			/// null, because of the null-conditional access.
			/// </summary>
			public Responsible(ImplementationDelegation delegation)
			{
				DelegationId = delegation.Id;
				Appointment = delegation.Signer;
				OrgUnit = delegation.SignerOrgUnit;
				OrgGroup = delegation.SignerOrgGroup;
				DelegationTitle = delegation.Task?.Title;
				DelegationText = delegation.Task?.Text;
				Comment = delegation.Comment;
				Deadline = delegation.Deadline;
				AllowImplement = delegation.AllowImplement;
				AllowDelegateOnBehalfOfGranter = delegation.AllowDelegateOnBehalfOfGranter;
			}

			public override string ToString()
			{
				// Falls back to the delegation identifier when there is no appointment, so this
				// never returns null.
				return (Appointment?.ToString()) ?? (DelegationId.ToString());
			}
		}

	}
}
