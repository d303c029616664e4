/*
 * Holds the appointments to add to a document's distribution list. The constructor starts Members
 * empty so it can be filled at once.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    public class AddToDistributionListOrderCommand : DocumentCommand
    {
        public AddToDistributionListOrderCommand() : base()
        {
            this.Members = new List<Appointment>();
        }

        public List<Appointment> Members { get; set; }
    }
}
