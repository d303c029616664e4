namespace Demands.DTO.Command;

/// <summary>
/// Base of the commands that save a document.
/// </summary>
public abstract class SaveBaseDocumentCommandApiDTO : DocumentCommandApiDTO
{
    /// <summary>
    /// Creates the document first when the command is sent for a document that does not exist yet.
    /// </summary>
    public CreateDemandCommandApiDTO CreateCommand { get; set; }
}
