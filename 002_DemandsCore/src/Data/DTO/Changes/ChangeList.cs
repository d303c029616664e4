/*
 * Holds an ordered list of IChange items; it can start empty or be filled by copying any sequence
 * in the constructor.
 */
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Data.DTO.Changes
{
    public sealed class ChangeList : List<IChange>
    {

        public ChangeList() : base()
        {
        }

        public ChangeList(IEnumerable<IChange> changes)
        {
            AddRange(changes.ToList());
        }
    }

}
