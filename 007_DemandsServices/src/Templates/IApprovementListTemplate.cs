using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;

namespace Demands.Services.Templates;

/// <summary>
/// Template part that renders the approval list of the assigned document.
/// </summary>
public interface IApprovementListTemplate : IDocumentPart
{
    public Document Document { get; set; }
}
