namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// A part of a document type (template, list...) whose implementation the type chooses; see
/// <see cref="DocumentTypePartProvider"/>.
/// </summary>
public interface IDocumentPart
{
}

/// <summary>
/// A part contract looked up by its own type.
/// </summary>
public interface IDocumentPart<T> : IDocumentPart
	where T : IDocumentPart<T>
{
}
