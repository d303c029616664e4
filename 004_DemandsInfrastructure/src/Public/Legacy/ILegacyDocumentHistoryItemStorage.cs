/*
 * Storage contract for legacy document history items: updating command JSON and deleting a
 * document's old items.
 */
using Demands.Core.Data.DTO;
using System;

namespace Demands.Infrastructure.Public.Legacy
{
	public interface ILegacyDocumentHistoryItemStorage
	{
		void UpdateCommandJson(DocumentHistoryItemDataDTO item);

		void DeleteOldItems(Guid documentId);
	}
}
