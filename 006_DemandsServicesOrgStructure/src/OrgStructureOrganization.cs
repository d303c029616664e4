/*
 * Fetches the organization from OrgStructureApi and stores it in the business transaction context
 * under a fixed key, from which Get reads it back. Initialize must run in the same transaction
 * before Get, or Get throws InvalidOperationException.
 */
using System;
using Demands.Core;
using OrgStructure;
using OrgStructure.Model;

namespace Demands.Services.OrgStructure
{
    public static class OrgStructureOrganization
    {
		private const string OrganizationKey = "OrgStructureOrganization";

        public static void Initialize()
        {
			var organization = OrgStructureApi.GetOrganization();
            BussinessTransactionContext.Set(OrganizationKey, organization);
        }

        public static Organization Get() => GetFromContext<Organization>(OrganizationKey);

        private static T GetFromContext<T>(string key)
        {
            T x = BussinessTransactionContext.Get<T>(key);
            if (x == null) {
                throw new InvalidOperationException("OrgStructureOrganization не проинициализирована");
            }
            return x;
        }
    }
}
