/*
 * Gathers relation type ids from every injected IOrgRelationTypeProvider and merges them with the
 * built-in well-known or editable ids, giving a list without duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Demands.Core.Model.Organization;


namespace Demands.Services
{
  public sealed class OrgRelationTypeProvider
  {
    private readonly IReadOnlyList<IOrgRelationTypeProvider> _orgRelationTypeProviders;

    public IReadOnlyCollection<Guid> GetAllIds()
    {
      // Ids come out in provider registration order, followed by built-in ids not already seen.
      // The list is materialised, so callers get a snapshot.
      return _orgRelationTypeProviders
        .SelectMany(x => x.GetAll())
        .Union(OrgRelationType.WellKnownIds)
        .Distinct()
        .ToList();
    }

    public IReadOnlyCollection<Guid> GetEditableIds()
    {
      return _orgRelationTypeProviders
        .SelectMany(x => x.GetEditable())
        .Union(OrgRelationType.EditableRelationTypesIds)
        .Distinct()
        .ToList();
    }

    /// <summary>
    /// The result always includes the global editable ids, whatever orgUnit is passed.
    /// </summary>
    public IReadOnlyCollection<Guid> GetEditableIdsFor(OrgUnit orgUnit)
    {
      return _orgRelationTypeProviders
        .SelectMany(x => x.GetEditableFor(orgUnit))
        .Union(OrgRelationType.EditableRelationTypesIds)
        .Distinct()
        .ToList();
    }


    public OrgRelationTypeProvider(IEnumerable<IOrgRelationTypeProvider> orgRelationTypeProviders)
    {
      // Copies the sequence once so that later calls do not enumerate the injected enumerable
      // again.
      _orgRelationTypeProviders = orgRelationTypeProviders.ToList();
    }
  }
}
