using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application.Requests
{
    /// <summary>
    /// Finds the request and handler types of a request name among the registered request descriptors.
    /// </summary>
    public class RequestResolver : IRequestResolver
    {
        private readonly ILookup<string, RequestDescriptor> _descriptorsByName;

        public RequestResolver(IEnumerable<RequestDescriptor> descriptors)
        {
            _descriptorsByName = descriptors.ToLookup(x => x.RequestName);
        }

        /// <summary>
        /// Null for a name no handler serves.
        /// </summary>
        public Type GetRequestTypeByName(string requestName)
        {
            return _descriptorsByName[requestName].Select(x => x.RequestType).Distinct().SingleOrDefault();
        }

        /// <summary>
        /// Null for a name no handler serves. A request that has a handler per document type is
        /// resolved by the document request resolver, not by its name alone.
        /// </summary>
        public Type GetHandlerType(string requestName)
        {
            var handlerTypes = _descriptorsByName[requestName].Select(x => x.HandlerType).Distinct().ToList();
            if (handlerTypes.Count > 1)
                throw new InvalidOperationException($"Запрос {requestName} обрабатывается отдельно для каждого типа документа (обработчиков: {handlerTypes.Count})");

            return handlerTypes.SingleOrDefault();
        }
    }
}
