namespace Demands.Core.Model.Commands.Documents;

/// <summary>
/// A command after which the approvement of the document may be finished (a slot signed or the
/// approvement rebuilt); the end-of-approvement triggers check it.
/// </summary>
public interface IEndApprovementCommand : IDocumentCommand
{
}
