/*
 * Four states a compared item can be in; an unset value is Unchanged.
 */
namespace Demands.Application.View.DTO.Diff;

public enum DiffState
{
    Unchanged,
    Added,
    Removed,
    Changed
}
