/*
 * Carries the approvement slot, the preapprovement slot and a comment for a prerejection,
 * alongside the base command data.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
    public class PrerejectDocumentCommand : DocumentCommand
    {
        public ApprovementSlot ApprovementSlot { get; set; }

        public PreapprovementSlot PreapprovementSlot { get; set; }

        public string Comment { get; set; }
    }
}
