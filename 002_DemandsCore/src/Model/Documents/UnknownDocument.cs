namespace Demands.Core.Model.Documents;

/// <summary>
/// Unknown document.
/// </summary>
public class UnknownDocument : Document
{
}
