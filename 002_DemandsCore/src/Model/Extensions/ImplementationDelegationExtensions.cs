/*
 * Maintains a tree of implementation delegations inside a slot. Each delegation points to its
 * granter, and its children are found by scanning the slot's Delegations for that back-reference.
 * State changes (Start, Restart, Implement, RefuseToImplement) write ImplementationState,
 * StartDate or Signature. Restart, Implement and RefuseToImplement then copy the state and
 * signature one level up when the granter is assigned to an org unit or org group. The query
 * methods walk up the granter chain or down through the children to decide whether implementing
 * would complete the slot, which state to show, and who the end responsibles are.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Extensions
{
    public static class ImplementationDelegationExtensions
    {
        /// <summary>
        /// Проверяет, приведет ли реализация к реализации слота.
        /// </summary>
        public static bool ImplementLeadsToSlotImplementation(this ImplementationDelegation self)
        {
            // Only a Started delegation can lead to the slot being implemented; any other state
            // returns false at once.
            if (self.ImplementationState != ImplementationState.Started)
            {
                return false;
            }

            ImplementationDelegation previous = self.GranterDelegation;
            ImplementationDelegation current = self;
            
            // Walks up the granter chain. Each ancestor must auto-implement, and all its other
            // children must already be Implemented. The first ancestor with AllowImplement ends
            // the walk with true. Example: if B grants self, B auto-implements, B's other children
            // are Implemented and B.AllowImplement is true, the result is true without looking
            // above B.
            while (previous != null)
            {
                // Except drops current, the child on the path being implemented, so only its
                // siblings are checked.
                var siblingDelegations = previous.GetChildrenDelegations().Except(current);

                if (!previous.AutoImplement || !siblingDelegations.All(x => x.ImplementationState == ImplementationState.Implemented))
                {
                    return false;
                }

                if (previous.AllowImplement)
                {
                    return true;
                }

                current = previous;
                previous = previous.GranterDelegation;
            }

            // This is reached only when no ancestor allowed implementation. By then current is the
            // top of the chain, and it is excluded from the slot's other root delegations. The
            // result is true only when the slot auto-implements and those others are all
            // Implemented.
            var rootDelegations = self.Slot.GetRootDelegations().Except(current);

            if (self.Slot.AutoImplement)
            {
                return rootDelegations.All(x => x.ImplementationState == ImplementationState.Implemented);
            }

            return false;
        }

        /// <summary>
        /// Проверяет, готова ли реализация слота к автоматической реализации.
        /// </summary>
        public static bool IsReadyToAutoImplement(this ImplementationDelegation self)
        {
            var childRelegations = self.GetChildrenDelegations();
            // All is true on an empty sequence, so a childless delegation with AutoImplement is
            // ready.
            return self.AutoImplement && childRelegations.All(x => x.ImplementationState == ImplementationState.Implemented);
        }
        
        public static bool IsPendingOrStarted(this ImplementationDelegation self)
        {
            return self.ImplementationState.In(ImplementationState.Pending, ImplementationState.Started);
        }
        
        public static void Start(this ImplementationDelegation self)
        {
            // Only NotStarted or Pending move to Started. Any other state leaves the delegation
            // unchanged, StartDate included.
            if (self.ImplementationState.In(ImplementationState.NotStarted, ImplementationState.Pending))
            {
                self.StartDate = SystemTime.Now;
                self.ImplementationState = ImplementationState.Started;
            }
        }
        
        public static void Restart(this ImplementationDelegation self)
        {
            // Self is included only when it has a signature. Children are taken from one level
            // down only, not from all descendants.
            var delegations = self.Signature == null ? self.GetChildrenDelegations() : self.GetChildrenDelegations().Union(new []{self});

            foreach (var relegation in delegations)
            { 
                // Only signed delegations are reset: they return to Started with a fresh StartDate
                // and no signature, and the reset is copied to an org-unit or org-group granter.
                if (relegation.Signature != null)
                {
                    relegation.StartDate = SystemTime.Now;
                    relegation.ImplementationState = ImplementationState.Started;
                    relegation.Signature = null;
                    relegation.PropagateStateToGranterDelegationIfPossible();
                }
            }
        }

        public static void Implement(this ImplementationDelegation self, Profile signerProfile, string comment = null)
        {
            // A delegation that already has a signature is left as it is, so repeated calls don't
            // sign it again.
            if (self.Signature == null)
            {
                self.Signature = signerProfile.GetSignature(comment);
                self.ImplementationState = ImplementationState.Implemented;
                self.PropagateStateToGranterDelegationIfPossible();
            }
        }
        
        /// <summary>
        /// Отказаться от реализации.
        /// </summary>
        public static void RefuseToImplement(this ImplementationDelegation self, Profile signerProfile, string comment)
        {
            // Like Implement, this does nothing once the delegation is signed; it differs only in
            // recording Refused.
            if (self.Signature == null)
            {
                self.Signature = signerProfile.GetSignature(comment);
                self.ImplementationState = ImplementationState.Refused;
                self.PropagateStateToGranterDelegationIfPossible();
            }
        }

        private static void PropagateStateToGranterDelegationIfPossible(this ImplementationDelegation self)
        {
            var granterDelegation = self.GranterDelegation;
            // Propagation goes one level up only. A granter assigned to an appointment keeps its
            // own state, while an org-unit or org-group granter takes the child's state and the
            // same Signature object.
            if (granterDelegation != null && (granterDelegation.IsAssignedToOrgUnit() || granterDelegation.IsAssignedToOrgGroup()))
            {
                granterDelegation.ImplementationState = self.ImplementationState;
                granterDelegation.Signature = self.Signature;
            }
        }
        
        public static bool IsAssignedToOrgGroup(this ImplementationDelegation self)
        {
            // Signer and SignerOrgUnit take precedence: a group assignment counts only when both
            // are null.
            return self.Signer == null && self.SignerOrgUnit == null && self.SignerOrgGroup != null;
        }

        public static bool IsAssignedToOrgUnit(this ImplementationDelegation self)
        {
            return self.Signer == null && self.SignerOrgUnit != null;
        }
        
        public static bool IsAssignedToAppointment(this ImplementationDelegation self)
        {
            // A delegation with both Signer and SignerOrgUnit set matches none of the three
            // assignment checks.
            return self.Signer != null && self.SignerOrgUnit == null;
        }

        /// <summary>
        /// Получить всех непосредственных подчиненных реализаторов
        /// </summary>
        public static List<ImplementationDelegation> GetChildrenDelegations(this ImplementationDelegation self)
        {
            // Children are found by scanning every delegation in the slot for this granter
            // reference, so the cost grows with the slot size.
            return self.Slot.Delegations.Where(x => x.GranterDelegation == self).ToList();
        }
        
        /// <summary>
        /// Получить всех подчиненных реализаторов
        /// </summary>
        public static List<ImplementationDelegation> GetAllChildrenDelegations(this ImplementationDelegation self)
        {
            var descendants = new List<ImplementationDelegation>();
            var delegations = self.GetChildrenDelegations();

            // Collects descendants level by level, appending each level before gathering the next.
            // The result is ordered by depth, and the loop ends at the first level with no
            // children.
            while (delegations.Any())
            {
                descendants.AddRange(delegations);
                delegations = delegations.SelectMany(x => x.GetChildrenDelegations()).ToList();
            }

            return descendants;
        }
        
        /// <summary>
        /// Получить всех непосредственных руководителей реализаторов
        /// </summary>
        public static List<ImplementationDelegation> GetAncestorDelegations(this ImplementationDelegation self)
        {
            var ancestors = new List<ImplementationDelegation>();
            
            // Ancestors are listed nearest first, and the top of the chain comes last.
            for (var ancestor = self.GranterDelegation; ancestor != null; ancestor = ancestor.GranterDelegation)
            {
                ancestors.Add(ancestor);
            }

            return ancestors;
        }
        
        /// <summary>
        /// Получить рассчитанный статус реализации.
        /// </summary>
        public static ImplementationState GetCalculatedImplementationState(this ImplementationDelegation self)
        {
            // The nearest signed ancestor decides the state, then a signed slot, and otherwise the
            // delegation's own state. Unlike IsReadyForImplement, self's signature is not
            // consulted here.
            for (var i = self.GranterDelegation; i != null; i = i.GranterDelegation)
            {
                if (i.IsSigned())
                {
                    return i.ImplementationState;
                }
            }

            if (self.Slot.IsSigned())
            {
                return self.Slot.ImplementationState;
            }

            return self.ImplementationState;
        }

        public static bool IsReadyForImplement(this ImplementationDelegation self)
        {
            // The walk starts at self, so a signed delegation, or one with any signed ancestor, is
            // ready.
            for (var i = self; i != null; i = i.GranterDelegation)
            {
                if (i.IsSigned())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Проверяет, есть ли у профиля должность, у которой есть реализации,
        /// и возвращает комментарий, оставленный этой должностью, или null.
        /// </summary>
        public static string GetPersonalComment(this ImplementationDelegation self, AggregatedProfile profile)
        {
            // For a root delegation the granter is the slot owner's employee. Otherwise it is the
            // granter delegation's signer's employee, which may be null.
            var granterEmployeeId = self.GranterDelegation == null
                ? self.Slot.Owner.Employee.Id
                : self.GranterDelegation.Signer?.Employee?.Id;

            // The comment is returned only to a profile whose employee is the signer's or the
            // granter's. Everyone else gets an empty string, not null.
            if (profile.Profiles.Any(x => x.Employee.Id == self.Signer?.Employee.Id
                                         || x.Employee.Id == granterEmployeeId))
            {
                return self.Comment;
            }

            return string.Empty;
        }

        /// <summary>
        /// Получить должность, делегировавшую подпись реализатору.
        /// </summary>
        public static Model.Organization.Appointment GetGranter(this ImplementationDelegation self)
        {
            if (self.GranterDelegation != null)
            {
                return self.GranterDelegation.Signer;
            }

            // A root delegation, one with no granter delegation, takes the slot owner as its
            // granter.
            return self.Slot.Owner;
        }

        /// <summary>
        /// Получить всех реализаторов, для которых реализация слота завершится при их реализации.
        /// </summary>
        public static List<ImplementationDelegation> GetEndResponsiblesDelegations(this ImplementationDelegation self, bool startedOnly = true)
        {
            var descendants = self.GetAllChildrenDelegations();

            if (startedOnly)
            {
                // By default only Started descendants are considered.
                descendants = descendants.Where(x => x.ImplementationState == ImplementationState.Started).ToList();
            }

            // Keeps descendants that are not covered by a signature on themselves or an ancestor
            // and whose direct children are all covered. A leaf qualifies because All is true on
            // an empty list. Example: with self, then B, then C and nothing signed, C is kept and
            // B is not, because C isn't ready.
            return descendants.Where(x => x.IsReadyForImplement() == false)
                .Where(x => x.GetChildrenDelegations().All(d => d.IsReadyForImplement())).ToList();
        }
    }
}
