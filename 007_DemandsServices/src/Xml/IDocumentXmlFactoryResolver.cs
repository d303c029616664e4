/*
 * Declares one method that picks an IDocumentXmlFactory for a given Document.
 */
using Demands.Core.Model.Documents;

namespace Demands.Services.Xml;

public interface IDocumentXmlFactoryResolver
{
    IDocumentXmlFactory Resolve(Document document);
}
