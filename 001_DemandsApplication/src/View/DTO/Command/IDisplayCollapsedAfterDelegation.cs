/*
 * Exposes, through getters only, the implementation slot and profile for commands displayed
 * collapsed after delegation.
 */
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.User;

namespace Demands.Application.View.DTO.Command;

public interface IDisplayCollapsedAfterDelegation
{
    public ImplementationSlotViewDTO Slot { get; }

    public ProfileViewDTO Profile { get; }
}
