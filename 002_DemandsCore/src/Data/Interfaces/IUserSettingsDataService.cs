/*
 * Loads all user settings records; the caller must pass a cancellation token.
 */
using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces
{
    public interface IUserSettingsDataService
    {
        Task<List<UserSettingsDataDTO>> GetAll(CancellationToken ct);
    }
}
