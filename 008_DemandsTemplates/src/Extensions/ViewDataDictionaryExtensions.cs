/*
 * Reads the object stored under the "template" view-data key and casts it to IDocumentTemplate or
 * to a caller-chosen type. A stored object of another type makes the cast throw.
 */
using Demands.Services.Templates;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace Demands.Templates.Extensions
{
    public static class ViewDataDictionaryExtensions
    {
        public static IDocumentTemplate GetTemplate(this ViewDataDictionary self)
        {
            return (IDocumentTemplate) self["template"];
        }

        public static T GetTemplate<T>(this ViewDataDictionary self)
        {
            return (T) self["template"];
        }
    }
}
