/*
 * Declares one method that writes XML for a Document into a MemoryStream.
 */
using System.IO;
using Demands.Core.Model.Documents;

namespace Demands.Services.Xml;

public interface IDocumentXmlFactory
{
    MemoryStream CreateXml(Document document);
}
