/*
 * Links a request type to a pipeline type applied to it. Both values can be set only at
 * initialization, and ToString shows them as "Request->Pipeline".
 */
using System;

namespace Demands.Application.Requests
{
    public class RequestPipelineDescriptor
    {
        public Type RequestType
        {
            get;
            init;
        }

        public Type PipelineType
        {
            get;
            init;
        }

        public override string ToString()
        {
            return RequestType.Name + "->" + PipelineType.Name;
        }
    }
}
