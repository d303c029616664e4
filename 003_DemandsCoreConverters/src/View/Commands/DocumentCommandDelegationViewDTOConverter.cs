using Demands.Application.View.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.View.Commands
{
	/// <summary>
	/// On whose behalf a command is run, shown and sent back with the command: the coordination slot by
	/// id, the granter's appointment and the receiver's profile through their own converters.
	/// </summary>
	public class DocumentCommandDelegationViewDTOConverter : AutomapperViewDTOConverter<DocumentCommandDelegation, DocumentCommandDelegationViewDTO>
	{
	}
}
