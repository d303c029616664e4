namespace Demands.Core.Data.DTO.Changes
{
    /// <summary>
    /// One change queued in a ChangeList; the change data service applies each kind by its type.
    /// </summary>
    public interface IChange
    {
    }
}
