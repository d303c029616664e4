namespace Demands.Common.Configurations;

/// <summary>
/// A document type's own settings: a class whose public properties are copied from the document
/// type configuration of the same names.
/// </summary>
public interface IDocumentTypeCustomConfiguration
{
}
