/*
 * Seeding contracts: seeders queue typed seeds and run them with Seed, and loaders fill a given
 * seeder.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Infrastructure.DataSeeding;

public interface ISeedLoader<in TSeeder>
	where TSeeder : ISeeder
{
	Task Load(TSeeder seeder, CancellationToken ct);
}

public interface ISeeder
{
	Task Seed(CancellationToken ct);
}

public interface ISeeder<TSeed> : ISeeder
{
	void Add(TSeed seed);
	void Add(IEnumerable<TSeed> seeds);
}
