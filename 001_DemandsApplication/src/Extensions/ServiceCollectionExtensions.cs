/*
 * Registers implementations found by reflection in the given assembly: job schedulers and
 * recurring job schedulers as scoped services, and document field converter providers as
 * singletons. Each concrete match is added as its own descriptor under the contract type, so
 * resolving an IEnumerable of that contract yields all of them.
 */
using Demands.Services.Jobs;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Reflection;

namespace Demands.Application.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static void AddJobSchedulers(this IServiceCollection self, Assembly assembly)
        {
            var jobSchedulerContractType = typeof(IJobScheduler);

            // GetInterfaces includes inherited interfaces, so classes that get the contract
            // through a base class also match. Interfaces extending the contract count as abstract
            // and are dropped along with abstract classes.
            assembly
            .GetTypes()
            .Where(x => x.GetInterfaces().Contains(jobSchedulerContractType))
            .Where(x => x.IsAbstract == false)
            .ForEach(x => self.Add(new ServiceDescriptor(jobSchedulerContractType, x, ServiceLifetime.Scoped)));

            var recurringJobSchedulerContractType = typeof(IRecurringJobScheduler);

            assembly
            .GetTypes()
            .Where(x => x.GetInterfaces().Contains(recurringJobSchedulerContractType))
            .Where(x => x.IsAbstract == false)
            .ForEach(x => self.Add(new ServiceDescriptor(recurringJobSchedulerContractType, x, ServiceLifetime.Scoped)));
        }        

        public static void AddDocumentFieldConverterProviders(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(IDocumentFieldConverterProvider);

            // IsAssignableFrom also matches the contract interface itself. Because an interface
            // counts as abstract, the next filter drops it.
            assembly
            .GetTypes()
            .Where(contractType.IsAssignableFrom)
            .Where(x => x.IsAbstract == false)
            .ForEach(x => self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton)));            
        }
    }
}
