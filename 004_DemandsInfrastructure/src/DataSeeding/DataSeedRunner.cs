using Microsoft.Extensions.DependencyInjection;

namespace Demands.Infrastructure.DataSeeding;

/// <summary>
/// Runs the seeders at start: each seeder is fed by every loader registered for it, then seeds.
/// Relation types go first, since group editors and relations refer to them.
/// </summary>
public class DataSeedRunner(IServiceProvider serviceProvider)
{
	public async Task Seed(CancellationToken ct)
	{
		await Seed<RelationTypeSeeder>(ct);
		await Seed<OrgGroupsSeeder>(ct);
		await Seed<RelationSeeder>(ct);
	}

	public async Task Seed<TSeeder>(CancellationToken ct)
		where TSeeder : ISeeder
	{
		var loaders = serviceProvider.GetServices<ISeedLoader<TSeeder>>().ToList();
		if (loaders.Count == 0)
		{
			return;
		}

		var seeder = ActivatorUtilities.CreateInstance<TSeeder>(serviceProvider);
		foreach (var loader in loaders)
		{
			await loader.Load(seeder, ct);
		}

		await seeder.Seed(ct);
	}
}
