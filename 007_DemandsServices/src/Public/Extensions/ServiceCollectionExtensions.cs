/*
 * Registers service implementations found by reflection in a given assembly. Each method picks the
 * non-abstract types whose interfaces include one contract. Most methods register each type as a
 * singleton twice: under the contract, so all implementations can be resolved together, and under
 * its own type, so a specific one can be requested. Configurations are registered only under the
 * contract, and templates only under their own type with transient lifetime.
 */
using System;
using System.Linq;
using System.Reflection;
using Demands.Core.Model.Commands;
using Demands.Services.NoteStickers;
using Demands.Services.Registries;
using Demands.Services.Templates;
using Demands.Services.Types.Factories;
using Demands.Services.Xml;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.Public.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static void AddRegistryNumberComponentTypes(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(IRegistryNumberComponentType);

            // GetInterfaces includes interfaces inherited from base classes. So a concrete class
            // deriving from an abstract base that implements the contract is picked up, while the
            // base itself is skipped. GetTypes throws ReflectionTypeLoadException if some types of
            // the assembly cannot be loaded.
            assembly.GetTypes().Where(x => x.GetInterfaces().Contains(contractType)).Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    // The two descriptors are independent, so the container creates one singleton
                    // for each: the instance resolved through the contract is not the one resolved
                    // by concrete type. Add appends without checking, so calling the method twice
                    // with the same assembly registers every type twice.
                    self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton));
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Singleton));
                });
        }

        public static void AddDocumentTypeFactories(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(IDocumentTypeFactory);

            assembly.GetTypes().Where(x => x.GetInterfaces().Contains(contractType)).Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton));
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Singleton));
                });
        }

        public static void AddNoteStickersFactories(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(INoteStickerFactory);

            assembly.GetTypes().Where(x => x.GetInterfaces().Contains(contractType)).Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton));
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Singleton));
                });
        }

        public static void AddDocumentActions(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(IDocumentAction);

            // The abstract DocumentAction and RevertDocumentAction bases are skipped here, and
            // only concrete actions are registered.
            assembly.GetTypes().Where(x => x.GetInterfaces().Contains(contractType)).Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton));
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Singleton));
                });
        }

        public static void AddDocumentTriggers(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(IDocumentTrigger);

            assembly.GetTypes().Where(x => x.GetInterfaces().Contains(contractType)).Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton));
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Singleton));
                });
        }

        public static void AddDocumentTypeConfigurations(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(IDocumentTypeConfiguration);

            assembly.GetTypes().Where(x => x.GetInterfaces().Contains(contractType)).Where(x => !x.IsAbstract)
                .ForEach(x => { self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton)); });
        }

        public static void AddDocumentTemplates(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(IDocumentTemplate);
            var currplates = new System.Collections.Generic.List<ServiceDescriptor>();

            assembly.GetTypes().Where(x => x.GetInterfaces().Contains(contractType)).Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    // Registered by concrete type only and as transient. Each resolution, such as
                    // DocumentPartResolver's GetRequiredService for a template type, yields a new
                    // instance whose Document can be set without affecting other callers. No
                    // registration is made here under IDocumentTemplate itself.
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Transient));
                    currplates.Add(new ServiceDescriptor(x, x, ServiceLifetime.Transient));
                });
        }

        public static void AddDocumentXmlFactories(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(IDocumentXmlFactory);

            assembly.GetTypes().Where(x => x.GetInterfaces().Contains(contractType)).Where(x => !x.IsAbstract)
                .ForEach(x =>
                {
                    self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton));
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Singleton));
                });
        }
    }
}
