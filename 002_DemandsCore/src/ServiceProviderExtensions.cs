/*
 * Shortcuts that resolve configuration objects from an IServiceProvider and cast them to their
 * types. GetService returns null for an unregistered type, so these methods then return null;
 * nullable checks are off for this file.
 */
using System;
using Demands.Core.Configurations;

namespace Demands.Core;

#nullable disable
public static class ServiceProviderExtensions
{
    public static DemandsConfiguration GetConfig(this IServiceProvider self) =>
        (DemandsConfiguration)self.GetService(typeof(DemandsConfiguration));

    public static ContractorConfiguration GetContractorConfig(this IServiceProvider self) =>
        (ContractorConfiguration)self.GetService(typeof(ContractorConfiguration));

    public static ExpensesConfiguration GetExpensesConfig(this IServiceProvider self) =>
        (ExpensesConfiguration)self.GetService(typeof(ExpensesConfiguration));
}
