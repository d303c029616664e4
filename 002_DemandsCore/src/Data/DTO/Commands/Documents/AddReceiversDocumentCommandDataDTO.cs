using System;
using System.Collections.Generic;

using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Представляет DTO команды добавления получателей.
	/// </summary>
	public class AddReceiversDocumentCommandDataDTO : DocumentCommandDataDTO<AddReceiversDocumentCommand>
	{
		/// <summary>
		/// Список идентификаторов получателей, которых необходимо добавить.
		/// </summary>
		public List<Guid> ReceiversIds { get; set; }

		/// <summary>
		/// Список добавленных слотов согласования.
		/// </summary>
		public List<ApprovementSlotDataDTO> NewApprovementSlots { get; set; }

		/// <summary>
		/// Список начатых слотов согласования.
		/// </summary>
		public List<ApprovementSlotDataDTO> StartedApprovementSlots { get; set; }
	}
}
