/*
 * Builds the dependency-injection setup for request handling by reflecting over one assembly.
 * AddRequestDescriptors registers a descriptor and scoped registrations for each concrete handler,
 * the request DTOs as transient, and the pipelines. AddDefaultDocumentRequestHandlers then reads
 * the descriptors already in the collection and adds generic default handlers for document
 * requests that still lack one. The resolvers and view services are added last with TryAdd. The
 * resolvers later work from these descriptor and handler registrations.
 */
using System.Linq;
using System.Reflection;
using Demands.Application.Requests;
using Demands.Application.View;
using Demands.Application.View.CommandHandlers;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model.Documents;
using Demands.Request;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Demands.Application
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the requests of the assembly with their handlers and pipelines, the default
        /// handlers, the resolvers and the services that run the requests.
        /// </summary>
        public static void AddApplicationServices(this IServiceCollection self, Assembly assembly)
        {
            self.AddRequestDescriptors(assembly);
            // This must follow the previous call because it skips every request type that a
            // RequestDescriptor registered there already serves.
            self.AddDefaultDocumentRequestHandlers(assembly);

            // TryAdd keeps any registration of the same service type made earlier. The descriptor
            // and handler registrations above use plain Add, so calling this method twice for one
            // assembly registers them twice.
            self.TryAddSingleton<RequestPipelineResolver>();
            self.TryAddSingleton<IRequestResolver, RequestResolver>();
            self.TryAddSingleton<IDocumentRequestResolver, DocumentRequestResolver>();
            self.TryAddSingleton<IDocumentCommandDraftService, DocumentCommandDraftService>();
            self.TryAddScoped<DocumentRequestViewService>();
            self.TryAddScoped<UserViewService>();
            self.TryAddScoped<IDiscussionService, DiscussionService>();
            self.TryAddScoped<ScratchViewService>();
        }

        /// <summary>
        /// Gives a handler to the document requests of the assembly that have none of their own:
        /// each document command view DTO gets DefaultDocumentCommandViewHandler closed over its
        /// command, and an open handler whose only type parameter is the document is closed over
        /// Document, so it serves every document type. Call after AddRequestDescriptors.
        /// </summary>
        public static void AddDefaultDocumentRequestHandlers(this IServiceCollection self, Assembly assembly)
        {
            // Gathers the request types that already have a handler from the RequestDescriptor
            // instances registered so far. Without them, a request that has its own handler would
            // also get a default one.
            var servedRequestTypes = self
                .Where(x => x.ServiceType == typeof(RequestDescriptor))
                .Select(x => ((RequestDescriptor)x.ImplementationInstance).RequestType)
                .ToHashSet();

            var commandViewDTOContractType = typeof(DocumentCommandViewDTO<>);
            // Takes each non-generic concrete class that has no handler and has a
            // DocumentCommandViewDTO<T> somewhere in its base chain, with T as the command. For
            // example, X : DocumentCommandViewDTO<C> gets DefaultDocumentCommandViewHandler<C, X,
            // Document>.
            var commandHandlers = assembly.GetTypes()
                .Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericType)
                .Where(x => !servedRequestTypes.Contains(x))
                .Select(x => (RequestType: x, CommandType: GetGenericBaseArguments(x, commandViewDTOContractType)?[0]))
                .Where(x => x.CommandType != null)
                .Select(x => (x.RequestType, HandlerType: typeof(DefaultDocumentCommandViewHandler<,,>).MakeGenericType(x.CommandType, x.RequestType, typeof(Document))));

            // Takes open generic classes with one type parameter that implement
            // IDocumentRequestHandler<,>, with the interface's first argument as the request. A
            // request that is the type parameter itself, or that is already served, is dropped.
            // For example, H<TDoc> : IDocumentRequestHandler<R, TDoc> becomes H<Document>, serving
            // R. SingleOrDefault throws if a class implements two closings of that interface.
            var documentHandlers = assembly.GetTypes()
                .Where(x => x.IsClass && !x.IsAbstract && x.IsGenericTypeDefinition)
                .Where(x => x.GetGenericArguments().Length == 1)
                .Select(x => (HandlerType: x, RequestType: x.GetInterfaces()
                    .SingleOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IDocumentRequestHandler<,>))
                    ?.GetGenericArguments()[0]))
                .Where(x => x.RequestType is { IsGenericParameter: false } && !servedRequestTypes.Contains(x.RequestType))
                .Select(x => (x.RequestType, HandlerType: x.HandlerType.MakeGenericType(typeof(Document))));

            // Each default handler gets the same registrations that AddRequestDescriptors gives a
            // handler with a document type, with Document as the document type.
            commandHandlers.Concat(documentHandlers)
                .ToList()
                .ForEach(x =>
                {
                    var descriptor = new DocumentRequestDescriptor
                    {
                        DocumentType = typeof(Document),
                        RequestName = x.RequestType.Name,
                        RequestType = x.RequestType,
                        HandlerType = x.HandlerType
                    };

                    // The same descriptor instance goes under both RequestDescriptor and
                    // DocumentRequestDescriptor, so code that enumerates either list sees it.
                    self.Add(new ServiceDescriptor(typeof(RequestDescriptor), descriptor));
                    self.Add(new ServiceDescriptor(typeof(DocumentRequestDescriptor), descriptor));
                    // The handler is scoped under IRequestHandler, under its own closed type and
                    // under IDocumentRequestHandler. This lets it be resolved directly by
                    // HandlerType.
                    self.Add(new ServiceDescriptor(typeof(IRequestHandler), x.HandlerType, ServiceLifetime.Scoped));
                    self.Add(new ServiceDescriptor(x.HandlerType, x.HandlerType, ServiceLifetime.Scoped));
                    self.Add(new ServiceDescriptor(typeof(IDocumentRequestHandler), x.HandlerType, ServiceLifetime.Scoped));
                });
        }

        /// <summary>
        /// Walks the base-class chain, not interfaces and not the type itself. It returns the type
        /// arguments of the first base that closes genericBaseDefinition, or null if none does.
        /// </summary>
        private static Type[] GetGenericBaseArguments(Type type, Type genericBaseDefinition)
        {
            for (var t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == genericBaseDefinition)
                    return t.GetGenericArguments();
            }

            return null;
        }

        /// <summary>
        /// Only non-generic concrete classes are scanned, so open generic handlers are left to
        /// AddDefaultDocumentRequestHandlers.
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
                    // Single throws unless the handler implements IRequestHandler<> exactly once.
                    // A class with only the non-generic IRequestHandler therefore fails
                    // registration.
                    var requestType = interfaces.Where(t => t.IsGenericType)
                        .Single(t => t.GetGenericTypeDefinition() == typeof(IRequestHandler<>))
                        .GetGenericArguments()
                        [0];
                    // The document type is the second type argument of IDocumentRequestHandler<,>.
                    // Handlers without that interface get a plain RequestDescriptor.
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
                    // Each descriptor is an instance registration. Its handler is scoped both
                    // under IRequestHandler and under its own type.
                    self.Add(new ServiceDescriptor(typeof(RequestDescriptor), x));
                    self.Add(new ServiceDescriptor(handlerContractType, x.HandlerType, ServiceLifetime.Scoped));
                    self.Add(new ServiceDescriptor(x.HandlerType, x.HandlerType, ServiceLifetime.Scoped));

                    // A handler implementing the non-generic IDocumentRequestHandler is also
                    // exposed under that interface. It gets a DocumentRequestDescriptor only if
                    // IDocumentRequestHandler<,> supplied a document type.
                    if (x.HandlerType.GetInterfaces().Contains(typeof(IDocumentRequestHandler)))
                    {
                        if (x is DocumentRequestDescriptor)
                        {
                            self.Add(new ServiceDescriptor(typeof(DocumentRequestDescriptor), x));
                        }
                        self.Add(new ServiceDescriptor(typeof(IDocumentRequestHandler), x.HandlerType, ServiceLifetime.Scoped));
                    }
                });

            var requestContractType = typeof(IRequestDTO);
            // Each concrete non-generic IRequestDTO class is registered as transient under its own
            // type and under IRequestDTO, so every resolve gives a new instance.
            assembly.GetTypes()
                .Where(x => x.GetInterfaces().Contains(requestContractType))
                .Where(x => !x.IsAbstract)
                .Where(x => x.IsClass)
                .Where(x => !x.IsGenericType)
                .ForEach(x =>
                {
                    self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Transient));
                    self.Add(new ServiceDescriptor(requestContractType, x, ServiceLifetime.Transient));
                });

            // Pipelines come with every call to this method, so AddApplicationServices gets them
            // too.
            self.AddPipelines(assembly);
        }

        internal static void AddPipelines(this IServiceCollection self, Assembly assembly)
        {
            var pipelineContractType = typeof(IRequestPipeline);
            // Single throws unless the pipeline implements IRequestPipeline<> exactly once. Its
            // type argument is the request the pipeline wraps.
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
                    // Pipelines are registered only under their concrete type, not under
                    // IRequestPipeline, so they are resolved by the type recorded in the
                    // descriptor.
                    self.Add(new ServiceDescriptor(x.PipelineType, x.PipelineType, ServiceLifetime.Transient));
                    self.Add(new ServiceDescriptor(typeof(RequestPipelineDescriptor), x));
                });
        }
    }
}
