/*
 * Relation kinds between documents; IDocumentRelationService builds one graph for each relation
 * kind it is asked for.
 */
namespace Demands.Core.Model
{
    public enum DocumentRelationType
    {
        RequestAnswer,
        ReferenceOwner,
        UniversalTransferDocumentIncomingCorrespondence,
        OrderCancelledDocument,
        DocumentAddendum
    }
}
