/*
 * Renames the "contractorId" custom field in the incoming document data to "contractor", keeping
 * its value; data without that key passes through unchanged, and the document itself is not
 * touched.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;
using Demands.Storage.Patches;

namespace Demands.Infrastructure.Patches;

public abstract class IncomingCorrespondencePatch : DocumentMigrationPatch
{
    public override DateOnly PatchDate => new (2025, 09, 29);

    protected override void ApplyPatch(Document document, DocumentDataDTO dataDTO)
    {
        if (dataDTO.CustomFields.TryGetValue("contractorId", out var contractor))
        {
            dataDTO.CustomFields.Remove("contractorId");
            dataDTO.CustomFields.Add("contractor", contractor);
        }
    }
}
