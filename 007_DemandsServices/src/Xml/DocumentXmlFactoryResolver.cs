using Demands.Core.Model.Documents;

namespace Demands.Services.Xml;

/// <summary>
/// Picks, among the registered factories, the one made for the closest type of the document: a
/// factory for Errand wins over one for Document when an errand is exported.
/// </summary>
public class DocumentXmlFactoryResolver(IEnumerable<IDocumentXmlFactory> factories) : IDocumentXmlFactoryResolver
{
    public IDocumentXmlFactory Resolve(Document document)
    {
        return factories
                   .Select(x => (Factory: x, DocumentType: GetDocumentType(x.GetType())))
                   .Where(x => x.DocumentType != null && x.DocumentType.IsInstanceOfType(document))
                   .OrderByDescending(x => Depth(x.DocumentType))
                   .Select(x => x.Factory)
                   .FirstOrDefault()
               ?? throw new NotSupportedException($"Выгрузка в XML не поддерживается для документа {document.GetType().Name}");
    }

    /// <summary>
    /// The TDocument of the factory's <see cref="DocumentXmlFactory{TDocument}"/> base.
    /// </summary>
    private static Type GetDocumentType(Type factoryType)
    {
        for (var type = factoryType; type != null; type = type.BaseType)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(DocumentXmlFactory<>))
            {
                return type.GetGenericArguments()[0];
            }
        }

        return null;
    }

    private static int Depth(Type type)
    {
        var depth = 0;
        for (; type != null; type = type.BaseType)
        {
            depth++;
        }

        return depth;
    }
}
