using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;

namespace Demands.Services.Templates;

/// <summary>
/// Template part that renders the approval list of the assigned document.
/// </summary>
public interface IApprovementListTemplate : IDocumentPart<IApprovementListTemplate>
{
    public Document Document { get; set; }
}

/// <summary>
/// Approval list part typed to a concrete document kind.
/// </summary>
public interface IApprovementListTemplate<TDocument> : IApprovementListTemplate
    where TDocument : Document
{
    public new TDocument Document { get; set; }
}
