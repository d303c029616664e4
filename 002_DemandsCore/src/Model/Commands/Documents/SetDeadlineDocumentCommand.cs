using System;

using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда установки Deadline
	/// </summary>
	public class SetDeadlineDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Идентификатор слота поручения
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		/// <remarks>Либо значение <see cref="ImplementationSlotId"/>, либо значение <see cref="ImplementationDelegationId"/> обязательно заполнить, но не оба одновременно</remarks>
		public Guid? ImplementationSlotId { get; set; }

		/// <summary>
		/// Идентификатор поручения
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		/// <remarks>Либо значение <see cref="ImplementationSlotId"/>, либо значение <see cref="ImplementationDelegationId"/> обязательно заполнить, но не оба одновременно</remarks>
		public Guid? ImplementationDelegationId { get; set; }

		/// <summary>
		/// Слот поручения
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		/// <remarks>Либо значение <see cref="ImplementationSlot"/>, либо значение <see cref="ImplementationDelegation"/> обязательно заполнить, но не оба одновременно</remarks>
		public ImplementationSlot ImplementationSlot { get; set; }

		/// <summary>
		/// Поручение
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		/// <remarks>Либо значение <see cref="ImplementationSlot"/>, либо значение <see cref="ImplementationDelegation"/> обязательно заполнить, но не оба одновременно</remarks>
		public ImplementationDelegation ImplementationDelegation { get; set; }

		/// <summary>
		/// Новый Deadline
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public DateTime? NewDeadline { get; set; }
	}
}
