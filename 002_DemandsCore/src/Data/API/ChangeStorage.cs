/*
 * Collects data changes for the current business transaction on a stack of change lists kept in
 * BussinessTransactionContext, and writes them through IChangeDataService. Create, Update, Delete
 * and Add record into the top list, which the ChangeList getter creates when the stack is empty.
 * NewNestedList pushes a fresh list so later changes can be saved apart with
 * SaveNestedListChanges, while SaveChanges pops and saves every list.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Interfaces;

namespace Demands.Core.Data.API;

public static class ChangeStorage
{
    private static IChangeDataService ChangeDataService => Service<IChangeDataService>.GetInstance();
    public static Stack<ChangeList> PendingChangeLists => BussinessTransactionContext.GetOrAdd("ChangeListStack", new Stack<ChangeList>());
    public static ChangeList ChangeList
    {
        get
        {
            if (PendingChangeLists.Count == 0)
            {
                PendingChangeLists.Push(new ChangeList());
            }
            return PendingChangeLists.Peek();
        }
    }

    public static void NewNestedList()
    {
        PendingChangeLists.Push(new ChangeList());
    }

    public static void Create<TDataDTO>(TDataDTO dataDTO)
        where TDataDTO : EntityDataDTO
    {
        AddEntityChange(dataDTO, ChangeType.Create);
    }

    public static void Update<TDataDTO>(TDataDTO dataDTO)
        where TDataDTO : EntityDataDTO
    {
        AddEntityChange(dataDTO, ChangeType.Update);
    }

    public static void Delete<TDataDTO>(TDataDTO dataDTO)
        where TDataDTO : EntityDataDTO
    {
        AddEntityChange(dataDTO, ChangeType.Delete);
    }

    public static void Add(IChange change)
    {
        ChangeList.Add(change);
    }

    private static void AddEntityChange<TDataDTO>(TDataDTO dataDTO, ChangeType changeType)
        where TDataDTO : EntityDataDTO
    {
        // Changes are matched by DTO type, change type and Id, so a second Update of one entity
        // replaces the DTO in the existing change, while a Create and an Update for the same Id
        // stay as two entries.
        var existingEntityChange = ChangeList.OfType<EntityChange<TDataDTO>>().Where(x => x.Type == changeType).SingleOrDefault(x => x.DataDTO.Id == dataDTO.Id);
        if (existingEntityChange == null)
        {
            existingEntityChange = new EntityChange<TDataDTO>
            {
                Type = changeType
            };
            ChangeList.Add(existingEntityChange);
        }

        existingEntityChange.DataDTO = dataDTO;
    }

    public static async Task SaveNestedListChanges()
    {
        // Only the top list is saved, always at Serializable; an empty top list is still popped
        // and dropped.
        if (PendingChangeLists.TryPop(out var changeList) && changeList.Any())
        {
            await ChangeDataService.Save(changeList, SaveIsolationLevel.Serializable);
            changeList.Clear();
        }
    }

    public static async Task SaveChanges(SaveIsolationLevel isolationLevel = SaveIsolationLevel.Serializable)
    {
        // Lists are saved from the most recently pushed down to the oldest, each in its own Save
        // call, leaving the stack empty.
        while (PendingChangeLists.TryPop(out var changeList))
        {
            if (changeList.Any())
            {
                await ChangeDataService.Save(changeList, isolationLevel);
                changeList.Clear();
            }
        }
    }
}
