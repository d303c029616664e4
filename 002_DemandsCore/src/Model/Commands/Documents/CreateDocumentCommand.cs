/*
 * Adds no members; all its data comes from EditBaseDocumentCommand.
 */
namespace Demands.Core.Model.Commands.Documents
{
    public class CreateDocumentCommand : EditBaseDocumentCommand
    {
    }
}
