/*
 * Kinds of change a record can carry; Update is zero, so an unset value reads as Update.
 */
namespace Demands.Core.Data.DTO.Changes
{
    public enum ChangeType
    {
        Update,
        Delete,
        Create
    }
}
