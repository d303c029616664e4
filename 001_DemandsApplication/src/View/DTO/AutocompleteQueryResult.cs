/*
 * Holds one page of untyped autocomplete items and whether more items remain.
 */
using System.Collections.Generic;

namespace Demands.Application.View.DTO;

public class AutocompleteQueryResult
{
    public List<object> Items { get; set; }
    public bool HasMoreItems { get; set; }
}
