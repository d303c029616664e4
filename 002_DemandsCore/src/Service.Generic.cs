/*
 * Typed wrappers over the common service locator. GetInstance casts one resolved instance to T,
 * and GetAllInstances casts each instance and returns a new list; a mismatched type throws on
 * cast.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Common;

namespace Demands.Core;

public static class Service<T>
{
    public static T GetInstance()
    {
        return (T)Common.Service.GetInstance(typeof(T));
    }

    public static List<T> GetAllInstances()
    {
        return Common.Service.GetInstances(typeof(T)).Cast<T>().ToList();
    }
}
