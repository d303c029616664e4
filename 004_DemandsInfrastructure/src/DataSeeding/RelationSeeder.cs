/*
 * Queues relation seeds and, on Seed, adds each queued relation in order through the relation
 * service, logging before and after each one, then clears the queue.
 */
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;
using Microsoft.Extensions.Logging;

namespace Demands.Infrastructure.DataSeeding;

public class RelationSeeder : ISeeder<RelationSeeder.RelationSeed>
{
	private readonly IOrgRelationService orgRelationService;
	private readonly ILogger<RelationSeeder> logger;
	private readonly List<RelationSeed> _seeds;

	public RelationSeeder(IOrgRelationService orgRelationService, ILogger<RelationSeeder> logger)
	{
		this.orgRelationService = orgRelationService;
		this.logger = logger;
		_seeds = [];
	}

	public async Task Seed(CancellationToken ct)
	{
		logger.LogInformation("Seeding RelationSeeder");

		foreach (var seed in _seeds)
		{
			logger.LogInformation("Creating relation: {OrgRelationId}...", seed.OrgRelation.Id);

			// No existence check is made here, so how a repeated relation is handled is up to
			// AddRelation.
			await orgRelationService.AddRelation(seed.OrgRelation);

			logger.LogInformation("Relation {OrgRelationId} created", seed.OrgRelation.Id);
		}

		// After clearing, a second Seed call does nothing unless new seeds are added.
		_seeds.Clear();
	}

	public void Add(RelationSeed seed) => _seeds.Add(seed);

	public void Add(IEnumerable<RelationSeed> seeds) => _seeds.AddRange(seeds);

	public class RelationSeed
	{
		public IOrgRelation OrgRelation { get; set; } = null!;
	}
}
