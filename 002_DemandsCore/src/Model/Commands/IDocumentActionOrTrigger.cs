namespace Demands.Core.Model.Commands;

/// <summary>
/// Common contract of document actions and triggers: triggers subscribe to either by type.
/// </summary>
public interface IDocumentActionOrTrigger
{
}
