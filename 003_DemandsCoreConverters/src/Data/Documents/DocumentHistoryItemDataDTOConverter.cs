using System.Text.Json;
using System.Text.Json.Serialization;
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// A history item: who did it stored flattened as real employee, profile type and appointment, the
/// command by its type name and, where the command has a data converter, its data DTO as JSON.
/// Back from storage the command is made through that converter (or as a bare command of its type)
/// and given the item's profile and the item itself.
/// </summary>
public class DocumentHistoryItemDataDTOConverter : AutomapperDataDTOConverter<DocumentHistoryItem, DocumentHistoryItemDataDTO>
{
	private static DTOConverter Converters => Service<DTOConverter>.GetInstance();

	/// <summary>
	/// A command's lists that have no setter (the started verification slots) are filled in place.
	/// </summary>
	private static readonly JsonSerializerOptions ReadOptions = new() { PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate };

	protected override void ConfigureToDTO(IMappingExpression<DocumentHistoryItem, DocumentHistoryItemDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.ProfileRealEmployeeId, x => x.MapFrom((c, _) => c.Profile.RealEmployee.Id));
		config.ForMember(x => x.ProfileType, x => x.MapFrom((c, _) => c.Profile.Type));
		config.ForMember(x => x.ProfileAppointmentId, x => x.MapFrom((c, _) => c.Profile.Appointment.Id));
		config.ForMember(x => x.CommandType, x => x.MapFrom((c, _) => c.Command.GetType().FullName));
		config.ForMember(x => x.CommandJson, x => x.MapFrom((c, _) => ToJson(c.Command)));
		// The document and its snapshot are stored by the document storage beside the item.
		config.ForMember(x => x.DocumentId, x => x.Ignore());
		config.ForMember(x => x.DocumentSnapshot, x => x.Ignore());
	}

	protected override void ConfigureFromDTO(IMappingExpression<DocumentHistoryItemDataDTO, DocumentHistoryItem> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Profile, x => x.MapFrom((dto, _) =>
			new Profile(dto.ProfileType, Organization.GetEmployee(dto.ProfileRealEmployeeId), Organization.GetAppointment(dto.ProfileAppointmentId))));
		config.ForMember(x => x.Command, x => x.MapFrom((dto, _) => FromJson(dto.CommandType, dto.CommandJson)));
		// Each history item's snapshot is saved under the item's own id.
		config.ForMember(x => x.DocumentSnapshotId, x => x.MapFrom((dto, _) => dto.Id));
		config.AfterMap((_, item) =>
		{
			if (item.Command is DocumentCommand command)
			{
				command.Profile = item.Profile;
				command.HistoryItem = item;
			}
		});
	}

	private static IDTOConverter? GetCommandConverter(Type commandType) =>
		Converters.GetByObjectType(DTOConverterMark.Data, commandType).FirstOrDefault();

	internal static string? ToJson(IDocumentCommand command)
	{
		var converter = GetCommandConverter(command.GetType());
		return converter == null ? null : JsonSerializer.Serialize(converter.ConvertToDTO(command), converter.DTOType);
	}

	/// <summary>
	/// The command type stored by its full name, found among the loaded assemblies.
	/// </summary>
	internal static Type GetCommandType(string commandType) =>
		AppDomain.CurrentDomain.GetAssemblies()
			.Select(x => x.GetType(commandType))
			.FirstOrDefault(x => x != null)
		?? throw new InvalidOperationException($"Неизвестный тип команды в истории документа: {commandType}");

	internal static IDocumentCommand FromJson(string commandType, string? commandJson)
	{
		var type = GetCommandType(commandType);
		var converter = GetCommandConverter(type);

		return commandJson == null || converter == null
			? (IDocumentCommand)Activator.CreateInstance(type)!
			: (IDocumentCommand)converter.ConvertFromDTO(JsonSerializer.Deserialize(commandJson, converter.DTOType, ReadOptions)!);
	}
}
