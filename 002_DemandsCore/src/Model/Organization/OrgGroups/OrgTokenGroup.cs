/*
 * Pairs a token definition with its org tokens, copying the given tokens into a new list when
 * constructed.
 */
using Demands.Core.Model.Search;
using System.Collections.Generic;

namespace Demands.Core.Model.Organization.OrgGroups;

public class OrgTokenGroup
{
    public OrgTokenGroup(TokenDefinition definition, IEnumerable<OrgToken> tokens)
    {
        Definition = definition;
        Tokens = [.. tokens];
    }

    public TokenDefinition Definition { get; }
    public List<OrgToken> Tokens { get; }
}
