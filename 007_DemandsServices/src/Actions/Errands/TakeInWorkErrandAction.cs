/*
 * Limits the slots an errand can be taken into work from to the pending implementation slots owned
 * by the profile's appointment.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Actions.Errands
{
    public class TakeInWorkErrandAction : TakeInWorkDocumentAction<Errand>
    {
        protected override IEnumerable<ImplementationSlot> GetSlots(Errand errand, Profile profile)
        {
            return errand.PendingImplementation().Where(x => x.Owner == profile.Appointment);
        }
    }
}
