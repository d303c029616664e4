/*
 * Read-only access to registries. Each DTO from IRegistryDataService is mapped to a Registry model
 * with FromDataDTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Registries;

namespace Demands.Core.Data.API
{
    public class RegistryStorage
    {
        private static IRegistryDataService RegistryData => Service<IRegistryDataService>.GetInstance();

        public static async Task<List<Registry>> GetAll(CancellationToken ct)
        {
            var dtos = await RegistryData.GetAll(ct);

            // Every DTO is mapped and the result is materialized, so an empty result gives an
            // empty list.
            return dtos.Select(x => x.FromDataDTO()).ToList();
        }

        public static async Task<Registry> Get(Guid id, CancellationToken ct)
        {
            var dto = await RegistryData.Get(id, ct);

            return dto.FromDataDTO();
        }
    }
}
