/*
 * Holds the data for one running job: its id, a service provider, and an item bag keyed by object
 * that each new context starts empty.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application;

public class JobContext
{
    public string JobId { get; set; }
    public IDictionary<object, object> Items { get; }
    public IServiceProvider ServiceProvider { set; get; }

    public JobContext()
    {
        Items = new Dictionary<object, object>();
    }
}
