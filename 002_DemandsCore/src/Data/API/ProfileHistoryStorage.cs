/*
 * Reads profile history through IProfileHistoryDataService and maps data DTOs to
 * ProfileHistoryItem models, while writes go through ChangeStorage instead of the data service.
 * Create and IsInChangeList search the pending change list for a profile history change with the
 * same type, receiver, initiator and document. This lets repeated calls within one change list
 * reuse an entry instead of adding a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;

namespace Demands.Core.Data.API;

public static class ProfileHistoryStorage
{
	private static IProfileHistoryDataService History => Service<IProfileHistoryDataService>.GetInstance();

	public static async Task<List<ProfileHistoryItem>> Search(
		Guid employeeId,
		bool unreadOnly,
		int? skip = null,
		int? count = null,
		CancellationToken ct = default
	)
	{
		var dtos = await History.Search(employeeId, unreadOnly, skip, count, ct);

		return dtos.Select(x => x.FromDataDTO()).ToList();
	}

	/// <summary>
	/// Runs the same query as Search but returns the data DTOs without mapping them.
	/// </summary>
	public static async Task<List<DTO.ProfileHistoryItemDataDTO>> SearchData(
		Guid employeeId,
		bool unreadOnly,
		int? skip = null,
		int? count = null,
		CancellationToken ct = default
	)
	{
		var dtos = await History.Search(employeeId, unreadOnly, skip, count, ct);

		return dtos;
	}


	/// <summary>
	/// Matches on eight fields but not Subtitle, so a pending item that differs only in subtitle
	/// still counts as present. For each pending profile history change, Receiver, Initiator and
	/// their Appointment and RealEmployee are dereferenced, so they must be non-null.
	/// </summary>
	public static bool IsInChangeList(ProfileHistoryItem historyItem)
	{
		return ChangeStorage.ChangeList.OfType<EntityChange<Data.DTO.ProfileHistoryItemDataDTO>>()
			.Where(x => x.DataDTO.Type == historyItem.Type)
			.Where(x => x.DataDTO.ReceiverAppointmentId == historyItem.Receiver.Appointment.Id)
			.Where(x => x.DataDTO.ReceiverRealEmployeeId == historyItem.Receiver.RealEmployee.Id)
			.Where(x => x.DataDTO.ReceiverProfileType == historyItem.Receiver.Type)
			.Where(x => x.DataDTO.InitiatorAppointmentId == historyItem.Initiator.Appointment.Id)
			.Where(x => x.DataDTO.InitiatorRealEmployeeId == historyItem.Initiator.RealEmployee.Id)
			.Where(x => x.DataDTO.InitiatorProfileType == historyItem.Initiator.Type)
			.Where(x => x.DataDTO.DocumentId == historyItem.DocumentId)
			.Select(x => x.DataDTO).Any();
	}

	public static void Create(ProfileHistoryItem historyItem)
	{
		// Unlike IsInChangeList, Subtitle is part of the key. SingleOrDefault throws if two
		// pending changes share this key, and Create keeps that from happening by adding only when
		// none matches.
		var dto = ChangeStorage.ChangeList.OfType<EntityChange<Data.DTO.ProfileHistoryItemDataDTO>>()
			.Where(x => x.DataDTO.Type == historyItem.Type)
			.Where(x => x.DataDTO.ReceiverAppointmentId == historyItem.Receiver.Appointment.Id)
			.Where(x => x.DataDTO.ReceiverRealEmployeeId == historyItem.Receiver.RealEmployee.Id)
			.Where(x => x.DataDTO.ReceiverProfileType == historyItem.Receiver.Type)
			.Where(x => x.DataDTO.InitiatorAppointmentId == historyItem.Initiator.Appointment.Id)
			.Where(x => x.DataDTO.InitiatorRealEmployeeId == historyItem.Initiator.RealEmployee.Id)
			.Where(x => x.DataDTO.InitiatorProfileType == historyItem.Initiator.Type)
			.Where(x => x.DataDTO.DocumentId == historyItem.DocumentId)
			.Where(x => x.DataDTO.Subtitle == historyItem.Subtitle)
			.Select(x => x.DataDTO)
			.SingleOrDefault();

		if (dto == null)
		{
			dto = historyItem.ToDataDTO();
			ChangeStorage.Create(dto);
		}
		else
		{
			// A pending DTO only gains IsRead when it has none yet. For example, null plus true
			// gives true, but false stays false even if the new item says true. The item's other
			// fields are ignored.
			if (!dto.IsRead.HasValue && historyItem.IsRead.HasValue)
			{
				dto.IsRead = historyItem.IsRead;
			}
		}
	}

	public static void MarkAsRead(IEnumerable<Guid> unreadProfileHistoryItemsIds)
	{
		// Materialized once so the input is enumerated a single time. Empty input adds no change
		// at all.
		var unreadItemIds = unreadProfileHistoryItemsIds.ToList();
		if (unreadItemIds.Any())
		{
			ChangeStorage.Add(new MarkProfileHistoryItemsAsReadChange
			{
				UnreadProfileHistoryItemsIds = unreadItemIds.ToList()
			});
		}
	}

	/// <summary>
	/// Unread ids limited to one document, while GetUnreadIds covers all of the employee's
	/// documents.
	/// </summary>
	public static async Task<List<Guid>> GetUnreadIdsByDocument(Guid employeeId, Guid documentId)
	{
		return await History.GetUnreadIds(employeeId, documentId);
	}
	
	public static async Task<List<Guid>> GetUnreadIds(Guid employeeId)
	{
		return await History.GetUnreadIds(employeeId);
	}
}
