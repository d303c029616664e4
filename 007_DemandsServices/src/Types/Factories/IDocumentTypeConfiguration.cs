/*
 * Declares one Configure method that receives a DocumentType and returns nothing.
 */
using Demands.Core.Model.DocumentTypes;

namespace Demands.Services.Types.Factories;

public interface IDocumentTypeConfiguration
{
    void Configure(DocumentType documentType);
}
