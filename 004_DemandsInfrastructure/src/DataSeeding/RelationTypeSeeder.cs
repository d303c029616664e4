/*
 * Queues relation type seeds and, on Seed, tries to add each type through the relation service. It
 * logs whether each type was created or skipped, then clears the queue.
 */
using Demands.Core.Model.Organization;
using Demands.Services;
using Microsoft.Extensions.Logging;

namespace Demands.Infrastructure.DataSeeding;

public class RelationTypeSeeder : ISeeder<RelationTypeSeeder.RelationTypeSeed>
{
	private readonly IOrgRelationService orgRelationService;
	private readonly ILogger<RelationTypeSeeder> logger;
	private readonly List<RelationTypeSeed> _seeds;

	public RelationTypeSeeder(IOrgRelationService orgRelationService, ILogger<RelationTypeSeeder> logger)
	{
		this.orgRelationService = orgRelationService;
		this.logger = logger;
		_seeds = [];
	}

	public void Add(RelationTypeSeed seed) => _seeds.Add(seed);

	public void Add(IEnumerable<RelationTypeSeed> seeds) => _seeds.AddRange(seeds);

	/// <summary>
	/// Runs synchronously and returns a completed task, since TryAddRelationType is not awaited.
	/// </summary>
	public Task Seed(CancellationToken ct)
	{
		foreach (var seed in _seeds)
		{
			logger.LogInformation(
				"Creating relation type: {OrgRelationTypeId}...",
				seed.OrgRelationType.Id
			);

			// A false result is logged as an existing type and the loop moves on without raising
			// an error.
			if (orgRelationService.TryAddRelationType(seed.OrgRelationType))
			{
				logger.LogInformation(
					"Relation type {OrgRelationTypeId} created",
					seed.OrgRelationType.Id
				);
			}
			else
			{
				logger.LogInformation(
					"Skip seeding existing relation type: {OrgRelationTypeId}",
					seed.OrgRelationType.Id
				);
			}
		}

		_seeds.Clear();
		return Task.CompletedTask;
	}

	public class RelationTypeSeed
	{
		public OrgRelationType OrgRelationType { get; set; }
	}
}
