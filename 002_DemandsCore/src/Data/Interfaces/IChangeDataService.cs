/*
 * Saves a change list, with Serializable isolation unless the caller passes ReadCommitted.
 */
using Demands.Core.Data.DTO.Changes;

namespace Demands.Core.Data.Interfaces
{
    public interface IChangeDataService
    {
        Task Save(ChangeList changes, SaveIsolationLevel isolationLevel = SaveIsolationLevel.Serializable);
    }
}
