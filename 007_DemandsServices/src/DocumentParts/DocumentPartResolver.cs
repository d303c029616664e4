/*
 * Resolves the service that implements a given part for a document's type; for templates it also
 * sets the document on the resolved instance.
 */
using System;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Services.Templates;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.DocumentParts
{
    public class DocumentPartResolver
    {
        private readonly IServiceProvider _serviceProvider;

        public TPart Resolve<TPart>(Document document) where TPart : IDocumentPart<TPart>
        {
            // The document type maps the part contract to a concrete type, which is then taken
            // from the container. GetRequiredService throws InvalidOperationException when that
            // type is not registered.
            var type = document.Type.Parts.Get<TPart>();

            var part = (TPart)_serviceProvider.GetRequiredService(type);
            return part;
        }

        public IDocumentTemplate ResolveDocumentTemplate(Document document)
        {
            var template = Resolve<IDocumentTemplate>(document);
            template.Document = document;
            return template;
        }

        public ApprovementListTemplate ResolveApprovementListTemplate(Document document)
        {
            var template = Resolve<IApprovementListTemplate>(document);
            template.Document = document;
            // Cast to the concrete ApprovementListTemplate; any other IApprovementListTemplate
            // implementation throws InvalidCastException.
            return (ApprovementListTemplate)template;
        }

        public DocumentPartResolver(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }
    }
}
