using System;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Data.DTO.Signatures;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды предварительного отклонения.
    /// </summary>
    public class PrerejectDocumentCommandDataDTO : DocumentCommandDataDTO<PrerejectDocumentCommand>
	{
		/// <summary>
		/// Идентификатор слота согласования, на замену которого собирается встать этот слот.
		/// </summary>
		public ApprovementSlotDataDTO ApprovementSlot { get; set; }

		/// <summary>
		/// Идентификатор слота предварительного одобрения.
		/// </summary>
		public Guid PreapprovementSlotId { get; set; }

		/// <summary>
		/// Комментарий.
		/// </summary>
		public string Comment { get; set; }
	}
}
