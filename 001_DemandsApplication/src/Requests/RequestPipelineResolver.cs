/*
 * Works out once, for each known request DTO type, the pipeline types whose descriptor names that
 * type or one of its base types or interfaces. Lookups then go by the runtime type of the request.
 */
using Demands.Request;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application.Requests
{
    public class RequestPipelineResolver
    {
        readonly IReadOnlyDictionary<Type, IReadOnlyCollection<Type>> _pipelineTypesByRequestType;

        public IReadOnlyCollection<Type> Get(IRequestDTO requestDTO)
        {
            // Throws KeyNotFoundException for a request type that was not among the requests
            // passed to the constructor.
            return _pipelineTypesByRequestType[requestDTO.GetType()];
        }

        public RequestPipelineResolver(IEnumerable<RequestPipelineDescriptor> pipelineDescriptors, IEnumerable<IRequestDTO> requests)
        {
            // ToDictionary throws if two requests share the same runtime type; every known type
            // starts with an empty pipeline set.
            var resultDictionary = requests.ToDictionary(x => x.GetType(), _ => new HashSet<Type>());

            foreach (var descriptor in pipelineDescriptors)
            {
                var requestType = descriptor.RequestType;

                // A descriptor for a base type or interface applies to every request type
                // assignable to it. The HashSet lists a pipeline once even if several descriptors
                // add it.
                resultDictionary
                    .Where(x => x.Key.IsAssignableTo(requestType))
                    .ForEach(x =>
                    {
                        x.Value.Add(descriptor.PipelineType);
                    });
            }

            _pipelineTypesByRequestType = resultDictionary.ToDictionary(x => x.Key, x => (IReadOnlyCollection<Type>)x.Value);
        }
    }
}
