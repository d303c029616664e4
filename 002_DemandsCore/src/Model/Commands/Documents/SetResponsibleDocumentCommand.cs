using System;
using System.Collections.Generic;

using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда установки ответственного
	/// </summary>
	public class SetResponsibleDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Распределимый слот поручения
		/// </summary>
		public ImplementationSlot Slot { get; set; }

		/// <summary>
		/// Ответственные
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		/// <remarks>Устарело! Используйте только <see cref="NewDelegation"/></remarks>
		public Appointment Responsible { get; set; }

		/// <summary>
		/// Признак того, что ответственный может взять поручение сразу в работу
		/// </summary>
		public bool AllowImplement { get; set; }

		/// <summary>
		/// Признак того, что ответственный может делегировать поручение от имени дающего делегирование
		/// </summary>
		public bool AllowDelegateOnBehalfOfGranter { get; set; }

		/// <summary>
		/// Комментарий
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public string Comment { get; set; }

		/// <summary>
		/// Deadline
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public DateTime? Deadline { get; set; }

		/// <summary>
		/// Признак того, что можно свое собственное назначени в роли ответсвенного
		/// </summary>
		public bool AllowAssignOneself { get; set; }

		/// <summary>
		/// Удаляемые делегирования
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		/// <remarks>Если делегирциия не равна <c>null</c>, нужно удалить её и её потомков</remarks>
		public List<ImplementationDelegation> RemovedDelegations { get; set; }

		/// <summary>
		/// Новое делегирование
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		/// <remarks>Если делегирциия не равна <c>null</c>, нужно создать её на основе параметрой и заменить удаляемые делегирования</remarks>
		public ImplementationDelegation NewDelegation { get; set; }

		/// <summary>
		/// Only RemovedDelegations is initialised. NewDelegation and Responsible stay null, which
		/// their remarks allow, and an empty removal list means nothing is removed.
		/// </summary>
		public SetResponsibleDocumentCommand()
		{
			RemovedDelegations = new List<ImplementationDelegation>();
		}
	}
}
