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
}
