/*
 * Declares a factory that exposes a TypeId Guid and a Create method returning a DocumentType.
 */
using Demands.Core.Model.DocumentTypes;

namespace Demands.Services.Types.Factories;

public interface IDocumentTypeFactory
{
    Guid TypeId { get;  }
    DocumentType Create();
}
