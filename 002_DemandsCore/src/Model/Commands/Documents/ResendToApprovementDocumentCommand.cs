/*
 * Adds no members; everything comes from SendToApprovementBaseDocumentCommand.
 */
namespace Demands.Core.Model.Commands.Documents
{
    public class ResendToApprovementDocumentCommand : SendToApprovementBaseDocumentCommand
    {
    }
    
}
