/*
 * Maps a request name to its request type and to its handler type.
 */
using System;
using Demands.Request;

namespace Demands.Application.Requests
{
    public interface IRequestResolver
    {
        Type GetRequestTypeByName(string requestName);
        Type GetHandlerType(string requestName);
    }
}
