/*
 * Contract for turning a search query into organization tokens for one given organization.
 */
using Demands.Core.Model.Organization.OrgGroups;
using OrgStructure.Model;
using Salazki.SearchEngine;

namespace Demands.Services.OrgStructure;

public interface IQueryToOrgTokensConverter
{
	Task<List<OrgToken>> GetTokens(Query query, Organization organization);
}
