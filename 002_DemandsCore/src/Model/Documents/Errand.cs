namespace Demands.Core.Model.Documents;

/// <summary>
/// Errand document.
/// </summary>
public class Errand : Document
{
}
