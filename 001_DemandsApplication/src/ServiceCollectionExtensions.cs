using System.Linq;
using System.Reflection;
using Demands.Application.Requests;
using Demands.Request;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Application
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers every concrete, non-generic handler, request DTO and pipeline in the assembly;
        /// call once per assembly, since each call adds duplicates.
        /// </summary>
        public static void AddRequestDescriptors(this IServiceCollection self, Assembly assembly)
        {
            var handlerContractType = typeof(IRequestHandler);
            assembly.GetTypes()
                .Where(x => x.GetInterfaces().Contains(handlerContractType))
                .Where(x => !x.IsAbstract)
                .Where(x => x.IsClass)
                .Where(x => !x.IsGenericType)
                .Select(x =>
                {
                    var interfaces = x.GetInterfaces();
                    // Throws unless the handler implements exactly one IRequestHandler<T>.
                    var requestType = interfaces.Where(t => t.IsGenericType)
                        .Single(t => t.GetGenericTypeDefinition() == typeof(IRequestHandler<>))
                        .GetGenericArguments()
                        [0];
                    // The second generic argument of IDocumentRequestHandler<,> is the document
                    // type; its presence turns the entry into a DocumentRequestDescriptor.
                    var documentType = interfaces.Where(t => t.IsGenericType)
                        .SingleOrDefault(t => t.GetGenericTypeDefinition() == typeof(IDocumentRequestHandler<,>))
                        ?.GetGenericArguments()[1];

                    if (documentType != null)
                    {
                        return new DocumentRequestDescriptor
                        {
                            DocumentType = documentType,
                            RequestName = requestType.Name,
                            RequestType = requestType,
                            HandlerType = x
                        };
                    }

                    return new RequestDescriptor
                    {
                        RequestName = requestType.Name,
                        RequestType = requestType,
                        HandlerType = x
                    };
                })
                .ToList()
                .ForEach(x =>
                {
                    // Descriptors are registered as singleton instances so resolvers can enumerate
                    // all of them.
                    self.Add(new ServiceDescriptor(typeof(RequestDescriptor), x));
                    // Registered both under the shared contract and under its own type, so it can
                    // be resolved by the concrete type found in a descriptor.
                    self.Add(new ServiceDescriptor(handlerContractType, x.HandlerType, ServiceLifetime.Scoped));
                    self.Add(new ServiceDescriptor(x.HandlerType, x.HandlerType, ServiceLifetime.Scoped));

                    // This checks the non-generic interface, not documentType, so the two branches
                    // may differ for a handler implementing only one of them.
                    if (x.HandlerType.GetInterfaces().Contains(typeof(IDocumentRequestHandler)))
                    {
                        self.Add(new ServiceDescriptor(typeof(DocumentRequestDescriptor), x));
                        self.Add(new ServiceDescriptor(typeof(IDocumentRequestHandler), x.HandlerType, ServiceLifetime.Scoped));
                    }
                });

            var requestContractType = typeof(IRequestDTO);
            assembly.GetTypes()
                .Where(x => x.GetInterfaces().Contains(requestContractType))
                .Where(x => !x.IsAbstract)
                .Where(x => x.IsClass)
                .Where(x => !x.IsGenericType)
                .ForEach(x =>
                {
                    // Transient so every resolution yields a fresh request object.
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Transient));
                    self.Add(new ServiceDescriptor(requestContractType, x, ServiceLifetime.Transient));
                });

            self.AddPipelines(assembly);
        }

        internal static void AddPipelines(this IServiceCollection self, Assembly assembly)
        {
            var pipelineContractType = typeof(IRequestPipeline);
            assembly.GetTypes()
                .Where(x => x.GetInterfaces().Contains(pipelineContractType))
                .Where(x => !x.IsAbstract)
                .Where(x => x.IsClass)
                .Where(x => !x.IsGenericType)
                .Select(x => new RequestPipelineDescriptor
                {
                    RequestType =
                        x.GetInterfaces().Single(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IRequestPipeline<>))
                            .GetGenericArguments()[0],
                    PipelineType = x
                })
                .ForEach(x =>
                {
                    self.Add(new ServiceDescriptor(x.PipelineType, x.PipelineType, ServiceLifetime.Transient));
                    self.Add(new ServiceDescriptor(typeof(RequestPipelineDescriptor), x));
                });
        }
    }
}
