using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Documents;
using Demands.Request;
using Demands.Services.Types;

namespace Demands.Application.Requests
{
    /// <summary>
    /// Picks the handler of a document request by the request type and the document's model type.
    /// One request may have several handlers (for example one for every document and one for
    /// errands): the handler declared for the nearest base of the document's model type wins.
    /// </summary>
    public class DocumentRequestResolver : IDocumentRequestResolver
    {
        private readonly IReadOnlyCollection<DocumentRequestDescriptor> _descriptors;
        private readonly IDocumentTypeProvider _documentTypeProvider;

        public DocumentRequestResolver(IEnumerable<DocumentRequestDescriptor> descriptors, IDocumentTypeProvider documentTypeProvider)
        {
            _descriptors = descriptors.ToList();
            _documentTypeProvider = documentTypeProvider;
        }

        public Type GetHandlerType(IDocumentRequestDTO request)
        {
            var modelType = _documentTypeProvider.GetType(request.DocumentTypeId).ModelType;
            var requestType = request.GetType();

            var descriptor = Nearest(_descriptors.Where(x => x.RequestType == requestType), modelType);
            if (descriptor == null)
                throw new InvalidOperationException($"Запрос {request.RequestName} не обрабатывается для документов {modelType.Name}");

            return descriptor.HandlerType;
        }

        public IEnumerable<Type> GetHandlerTypes(Document document)
        {
            var modelType = document.GetType();

            return _descriptors
                .GroupBy(x => x.RequestType)
                .Select(x => Nearest(x, modelType))
                .Where(x => x != null)
                .Select(x => x.HandlerType)
                .ToList();
        }

        /// <summary>
        /// The descriptor whose document type is the nearest base of (or equal to) the model type;
        /// null when none serves it.
        /// </summary>
        private static DocumentRequestDescriptor Nearest(IEnumerable<DocumentRequestDescriptor> descriptors, Type modelType)
        {
            return descriptors
                .Where(x => x.DocumentType.IsAssignableFrom(modelType))
                .OrderByDescending(x => Depth(x.DocumentType))
                .FirstOrDefault();
        }

        private static int Depth(Type type)
        {
            var depth = 0;
            for (var t = type.BaseType; t != null; t = t.BaseType)
                depth++;
            return depth;
        }
    }
}
