/*
 * Runs document requests and manages their drafts by asking the resolver which handler types apply
 * to a request or a document's type and taking those handlers from the service provider.
 * ExecuteAsync wraps the handler in the request's pipelines. The draft methods collect view or
 * query drafts from all matching handlers and pass them to the FilterDrafts hook. The edit methods
 * rely on exactly one edit handler per document type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.CommandHandlers;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.QueryHandlers;
using Demands.Core.Model.Documents;
using Demands.Request;
using Demands.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Application.View;

public class DocumentRequestViewService
{
    private readonly IDocumentRequestResolver _requestResolver;
    private readonly IServiceProvider _serviceProvider;
    private readonly RequestPipelineResolver _pipelineResolver;

    public DocumentRequestViewService(IDocumentRequestResolver requestResolver, IServiceProvider serviceProvider, RequestPipelineResolver pipelineResolver)
    {
        _requestResolver = requestResolver;
        _serviceProvider = serviceProvider;
        _pipelineResolver = pipelineResolver;
    }

    public virtual async Task<object> ExecuteAsync(IDocumentRequestDTO request, CancellationToken ct)
    {
        var handlerType = _requestResolver.GetHandlerType(request);
        var handler = (IRequestHandler)_serviceProvider.GetRequiredService(handlerType);

        // Aggregate nests the pipelines so the last one returned runs outermost: for pipelines [A,
        // B], the call chain is B, then A, then the handler. With no pipelines, the handler is
        // called directly.
        return await _pipelineResolver.Get(request)
            .Select(x => (IRequestPipeline)_serviceProvider.GetRequiredService(x))
            .Aggregate(
                new RequestHandlerDelegate<object>(() => handler.ExecuteAsync(request, ct)),
                (next, pipeline) => new RequestHandlerDelegate<object>(() => pipeline.HandleAsync(request, next, ct))
            )
            .Invoke();
    }

    public async Task<DocumentCommandViewDTO> SaveCommandDraftAsync(DocumentCommandViewDTO viewDTO)
    {
        var handlerType = _requestResolver.GetHandlerType(viewDTO);
        // Saves through the command's own handler and casts the handler's result back to the view
        // DTO type.
        var handler = (IDocumentCommandHandler)_serviceProvider.GetService(handlerType);
        return (DocumentCommandViewDTO)await handler.SaveDraftAsync(viewDTO);
    }

    public List<IDocumentRequestDTO> GetDrafts(Document document)
    {
        // Every command view handler registered for the document's type contributes drafts. ToList
        // resolves all handlers before any of them is asked for drafts.
        var drafts = _requestResolver.GetHandlerTypes(document)
            .Where(x => x.IsAssignableTo(typeof(IDocumentRequestViewHandler)))
            .Select(x => (IDocumentRequestHandler)_serviceProvider.GetService(x))
            .ToList()
            .SelectMany(x => x.GetDrafts(document))
            .ToList();
        
        // The list is pruned in place; the base FilterDrafts keeps everything.
        FilterDrafts(drafts);
        
        return drafts;
    }

    public List<IDocumentRequestDTO> GetQueryDrafts(Document document)
    {
        // Handlers here are resolved lazily, one at a time, as their drafts are read.
        var drafts = _requestResolver.GetHandlerTypes(document)
            .Where(x => x.IsAssignableTo(typeof(IDocumentQueryViewHandler)))
            .Select(x => (IDocumentRequestHandler)_serviceProvider.GetService(x))
            .SelectMany(x => x.GetDrafts(document))
            .ToList();
        
        FilterDrafts(drafts);
        
        return drafts;
    }

    public IDocumentRequestHandler GetRequestHandler<TDocumentRequestDTO>(Document document) where TDocumentRequestDTO : IDocumentRequestDTO
    {
        var requestType = typeof(TDocumentRequestDTO);
        var contractType = typeof(IRequestHandler<>);
        
        // Matches on whether each handler's IRequestHandler<> request is assignable to the
        // requested DTO type, so a handler for a subtype also counts. SingleOrDefault throws if
        // several match, and the inner Single throws for a candidate that implements
        // IRequestHandler<> zero or several times.
        var handlerType = _requestResolver.GetHandlerTypes(document)
            .SingleOrDefault(x => 
                x.GetInterfaces()
                    .Single(i => 
                        i.IsGenericType && 
                        i.GetGenericTypeDefinition() == contractType)
                    .GetGenericArguments()
                    [0]
                    .IsAssignableTo(requestType));
        
        if(handlerType != null) return (IDocumentRequestHandler) _serviceProvider.GetService(handlerType);
        
        return null;
    }

    /// <summary>
    /// Hook for subclasses to remove drafts from the list in place.
    /// </summary>
    protected virtual void FilterDrafts(List<IDocumentRequestDTO> drafts)
    {
    }

    public async Task<EditDocumentCommandViewDTO> GetEditDraftAsync(Document document)
    {
        var handler = GetEditHandler(document);
        return await handler.GetDraftAsync(document);
    }

    public async Task<EditDocumentCommandViewDTO> GetBlankAsync(Document document)
    {
        var handler = GetEditHandler(document);
        return await handler.GetBlankAsync(document);
    }
    
    private IEditDocumentCommandViewHandler GetEditHandler(Document document)
    {
        // Single throws unless exactly one edit handler is registered for the document's type.
        var handlerType = _requestResolver.GetHandlerTypes(document).Single(t => t.IsAssignableTo(typeof(IEditDocumentCommandViewHandler)));
        return (IEditDocumentCommandViewHandler)_serviceProvider.GetService(handlerType);
    }
}
