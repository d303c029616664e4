/*
 * Extends the org-structure relation with a settable flag for access to security-classification
 * documents.
 */
using OrgStructure.Model;

namespace Demands.Services.OrgStructure;

public class OrgStructureAssistanceRelation : Relation
{
    public OrgStructureAssistanceRelation(Guid id, RelationType type, IOrgItem principal, IOrgItem dependent) : base(id, type, principal, dependent)
    {
    }
    
    public bool CanAccessSecurityClassificationDocuments { get; set; }
}
