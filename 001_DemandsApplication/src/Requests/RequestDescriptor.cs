/*
 * Pairs a request name with its request and handler types; ToString gives "Foo->FooHandler" and
 * throws if HandlerType is null.
 */
using System;

namespace Demands.Application.Requests;

public class RequestDescriptor
{
    public string RequestName
    { 
        get;
        set;
    }

    public Type RequestType
    {
        get;
        set;
    }

    public Type HandlerType
    {
        get;
        set;
    }

    public override string ToString()
    {
        return RequestName + "->" + HandlerType.Name;
    }
}
