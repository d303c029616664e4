/*
 * Adds a list of added implementation slots to the base implementation command. The list starts
 * empty, so handlers can append without a null check.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public class AddImplementationDocumentCommand : SetImplementationBaseDocumentCommand
    {
        public List<ImplementationSlot> AddedImplementationSlots { get; set; } = new List<ImplementationSlot>();
    }
}
