using Demands.Services.Jobs;
using Hangfire;
using Hangfire.InMemory;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Infrastructure.Jobs;

/// <summary>
/// Schedules every registered recurring job at start and runs the jobs with a Hangfire server
/// over the given storage (in memory by default), which becomes JobStorage.Current.
/// </summary>
public static class RecurringJobRunner
{
	/// <summary>
	/// Dispose the returned server to stop running jobs. Each job runs in the scope beginScope
	/// begins (a service scope of its own by default).
	/// </summary>
	public static BackgroundJobServer Start(IServiceProvider serviceProvider, JobStorage? storage = null, Func<IServiceProvider, IServiceScope>? beginScope = null)
	{
		storage ??= new InMemoryStorage();
		JobStorage.Current = storage;

		using (var scope = serviceProvider.CreateScope())
		{
			foreach (var scheduler in scope.ServiceProvider.GetServices<IRecurringJobScheduler>())
			{
				scheduler.Schedule();
			}
		}

		var options = new BackgroundJobServerOptions
		{
			Queues = [JobQueues.HighPriority, JobQueues.NormalPriority, JobQueues.LowPriority],
			Activator = new ServiceProviderJobActivator(serviceProvider, beginScope ?? (x => x.CreateScope())),
		};
		return new BackgroundJobServer(options, storage);
	}

	/// <summary>
	/// Creates each job in a scope of its own; a job type that is not registered as itself is
	/// built from the registered services.
	/// </summary>
	private sealed class ServiceProviderJobActivator(IServiceProvider serviceProvider, Func<IServiceProvider, IServiceScope> beginScope) : JobActivator
	{
		public override JobActivatorScope BeginScope(JobActivatorContext context) => new Scope(beginScope(serviceProvider));

		private sealed class Scope(IServiceScope scope) : JobActivatorScope
		{
			public override object Resolve(Type type) => ActivatorUtilities.GetServiceOrCreateInstance(scope.ServiceProvider, type);

			public override void DisposeScope() => scope.Dispose();
		}
	}
}
