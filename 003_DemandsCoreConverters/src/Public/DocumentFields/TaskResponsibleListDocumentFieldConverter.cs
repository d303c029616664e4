/*
 * An abstract field converter for a list of responsibles. It translates between the domain list
 * and three shapes: a JSON string of data DTOs for storage, a list of view DTOs, and a list of API
 * DTOs. Each direction maps element by element through the shared Mapper and casts to one exact
 * list type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;
using Demands.Storage;

// ReSharper disable ArrangeRedundantParentheses

#pragma warning disable CA1861

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class TaskResponsibleListDocumentFieldConverter : DocumentFieldConverter
{
	protected TaskResponsibleListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
		: base(disableViewConvert, disableApiConvert)
	{
	}

	public override Type ViewDTOType => typeof(List<SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO>);

	/// <summary>
	/// If value is not a List of domain responsibles, the cast throws. A null value also throws
	/// once Select runs.
	/// </summary>
	public override string ToDataDTO(object value) => Json.Serialize((
			(List<SetResponsiblesDocumentCommand.Responsible>)value)
		.Select(Mapper.Map<SetResponsiblesDocumentCommandDataDTO.ResponsibleDataDTO>)
		.ToList());

	public override object FromDataDTO(string value) => 
		Json.Deserialize<List<SetResponsiblesDocumentCommandDataDTO.ResponsibleDataDTO>>(value)
			.Select(Mapper.Map<SetResponsiblesDocumentCommand.Responsible>)
			.ToList();

	public override object ToViewDTO(object value) => ((List<SetResponsiblesDocumentCommand.Responsible>) value)
		.Select(Mapper.Map<SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO>)
		.ToList();

	public override object FromViewDTO(object value) => 
		((List<SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO>)value)
		.Select(Mapper.Map<SetResponsiblesDocumentCommand.Responsible>)
		.ToList();

	public override object ToApiDTO(object value) => 
		((List<SetResponsiblesDocumentCommand.Responsible>)value)
			.Select(Mapper.Map<SetResponsiblesDemandCommandApiDTO.ResponsibleApiDTO>)
			.ToList();

	/// <summary>
	/// Unlike the view path, the API value is treated as JSON text and read through its ToString
	/// result before mapping.
	/// </summary>
	public override object FromApiDTO(object value) => 
		Json.Deserialize<List<SetResponsiblesDemandCommandApiDTO.ResponsibleApiDTO>>(value.ToString())
			.Select(Mapper.Map<SetResponsiblesDocumentCommand.Responsible>)
			.ToList();
}
