namespace Demands.Core;

/// <summary>
/// Values are numbered implicitly from 0. Reordering members changes their numeric values.
/// </summary>
public enum DTOConverterMark
{
	Data	,
	View,
	PublicApi,
	Print,
	Tablet,
	Mobile,

	// Aliases: names other parts use for the members above (same values).
	Api = PublicApi, // asked for by the API readers (001 ApiDTOExtensions, 003 document field converters)
	AutoMapper = PublicApi, // registered by AutomapperApiDTOConverter, so the API readers find it
	Normal = View, // asked for by 001 ViewDTOExtensions; the view converters register View
	Attachable = Print // asked for by 005 PrintDTOExtensions; the print converters register Print
}
