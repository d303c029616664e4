/*
 * Adapts the typed CreateDocumentXml to the untyped IDocumentXmlFactory contract.
 */
using System.IO;
using Demands.Core.Model.Documents;

namespace Demands.Services.Xml
{
  public abstract class DocumentXmlFactory<TDocument> : IDocumentXmlFactory
    where TDocument : Document
  {
    public abstract MemoryStream CreateDocumentXml(TDocument document);

    public MemoryStream CreateXml(Document document)
    {
      // A document that is not a TDocument makes this cast throw InvalidCastException.
      return CreateDocumentXml((TDocument)document);
    }
  }
}
