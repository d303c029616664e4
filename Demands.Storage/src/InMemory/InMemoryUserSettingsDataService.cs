/*
 * Lists every stored user settings record in one read of the in-memory store, as an already
 * completed task.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

public class InMemoryUserSettingsDataService(InMemoryDatabase database) : IUserSettingsDataService
{
    public Task<List<UserSettingsDataDTO>> GetAll(CancellationToken ct) =>
        Task.FromResult(database.Read(db => db.All<UserSettingsDataDTO>().ToList()));
}
