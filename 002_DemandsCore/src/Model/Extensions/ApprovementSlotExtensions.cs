/*
 * Extension methods that answer questions about an approvement slot: who approves or is
 * responsible given its dated delegations, who its members are, how far its acquaintance and
 * preapprovement slots have progressed, and which slots follow it in the document type's approval
 * workflow. Most methods only read the slot's Delegations, Preapprovement and Document
 * collections. Reset and ResetPreservingDelegations change the slot and the document's scratch
 * list. GetAllNextSlots calls GetNextSlots over and over to walk the whole workflow forward.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
    public static class ApprovementSlotExtensions
    {
        /// <summary>
        /// With no delegations the owner approves. Otherwise the latest-dated delegation with
        /// AllowApprove gives the signer. If no delegation allows approving, the result is null,
        /// not the owner. Example: delegations dated 1 (allowed) and 2 (not allowed) give the
        /// signer of the date-1 delegation.
        /// </summary>
        public static Appointment GetApprover(this ApprovementSlot self)
        {
            if (!self.Delegations.Any())
            {
                return self.Owner;
            }

            return self.Delegations.Where(x => x.AllowApprove)
               .OrderBy(x => x.Date)
               .LastOrDefault()?.Signer;
        }

        /// <summary>
        /// Unlike GetApprover, the latest delegation by date wins whether or not it allows
        /// approving.
        /// </summary>
        public static Appointment GetResponsible(this ApprovementSlot self)
        {
            if (!self.Delegations.Any())
            {
                return self.Owner;
            }

            // Last() cannot fail here because the empty case returned the owner above.
            return self.Delegations.OrderBy(x => x.Date).Last().Signer;
        }

        public static bool HasMember(this ApprovementSlot self, Appointment appointment)
        {
            return self.GetMembers().Contains(appointment);
        }

        /// <summary>
        /// The owner comes first, then each delegation's signer in list order. Repeated
        /// appointments are kept, so HasMember matches the owner as well as any delegate.
        /// </summary>
        public static List<Appointment> GetMembers(this ApprovementSlot self)
        {
            var members = new List<Appointment> { self.Owner };
            self.Delegations.ForEach(x => members.Add(x.Signer));
            return members;
        }

        public static ApprovementDelegation GetLastDelegation(this ApprovementSlot self)
        {
            // Returns null when the slot has no delegations.
            return self.Delegations.OrderBy(x => x.Date).LastOrDefault();
        }

        public static ApprovementDelegation GetDelegation(this ApprovementSlot self, Appointment signer)
        {
            // SingleOrDefault returns null when no delegation has this signer and throws when more
            // than one does.
            return self.Delegations.SingleOrDefault(x => x.Signer == signer);
        }

        /// <summary>
        /// Returns null when no acquaintance slot hangs off this slot. It returns Acquainted only
        /// when every one of them carries a signature, and Acquainting otherwise.
        /// </summary>
        public static AcquaintanceProgress? GetAcquaintanceProgress(this ApprovementSlot self)
        {
            var acquaintance = self.GetAcquaintance();

            if (!acquaintance.Any())
            {
                return null;
            }

            return acquaintance.All(x => x.Signature != null) 
                       ? AcquaintanceProgress.Acquainted 
                       : AcquaintanceProgress.Acquainting;
        }

        public static List<AcquaintanceSlot> GetAcquaintance(this ApprovementSlot self)
        {
            // Children are found by scanning the whole document's Acquaintance list for slots
            // whose ParentSlot is this slot.
            return self.Document.Acquaintance.Where(x => x.ParentSlot == self).ToList();
        }

        public static ImplementationSlot GetImplementation(this ApprovementSlot self)
        {
            // SingleOrDefault throws if the document holds more than one implementation slot for
            // this parent.
            return self.Document.Implementation.SingleOrDefault(x => x.ParentSlot == self);
        }

        /// <summary>
        /// Breadth-first walk over the preapprovement tree that follows only Started slots. A
        /// Started child under a parent that is not Started is never reached. Example: root A
        /// Started with children B Started and C Approved, and B has child D Started, gives A, B,
        /// D.
        /// </summary>
        public static List<PreapprovementSlot> StartedPreapprovement(this ApprovementSlot self)
        {
            var startedPreapprovements = new List<PreapprovementSlot>();

            var startedRootPreapprovements = self.Preapprovement
                .Where(x => x.Parent == null)
                .Where(x => x.PreapprovementState == PreapprovementState.Started)
                .ToList();

            // Each round adds the current level, then replaces it with the Started direct children
            // of that level. The loop ends when a round finds none.
            while (startedRootPreapprovements.Any())
            {
                startedPreapprovements.AddRange(startedRootPreapprovements);
                
                startedRootPreapprovements = startedRootPreapprovements
                    .SelectMany(x => self.Preapprovement.Where(s => s.Parent == x))
                    .Where(x => x.PreapprovementState == PreapprovementState.Started)
                    .ToList();
            }
            
            return startedPreapprovements;
        }

        /// <summary>
        /// Chooses which preapprovement slots to sum up for the given appointment, then delegates
        /// to the private overload. Returns null when the slot has no preapprovement or the choice
        /// comes out empty.
        /// </summary>
        public static PreapprovementProgress? GetPreapprovementProgress(this ApprovementSlot self, Appointment appointment)
        {
            if (self.Preapprovement.IsEmpty())
            {
                return null;
            }

            var slots = new List<PreapprovementSlot>();

            // A member of the approvement slot (owner or delegate) sees the non-revoked root
            // preapprovements.
            if (self.HasMember(appointment))
            {
                slots = self.Preapprovement.Where(x => x.PreapprovementState != PreapprovementState.Revoked)
                    .Where(x => x.Parent == null)
                    .ToList();
            }

            // If the appointment owns a preapprovement slot (the first match), its non-revoked
            // direct children replace the member selection above.
            var preapprovementSlot = self.Preapprovement.FirstOrDefault(x => x.Owner == appointment);

            if (preapprovementSlot != null)
            {
                slots = self.Preapprovement.Where(x => x.PreapprovementState != PreapprovementState.Revoked)
                    .Where(x => x.Parent == preapprovementSlot)
                    .ToList();
            }

            if (!slots.Any())
            {
                return null;
            }

            return GetPreapprovementProgress(slots);
        }

        /// <summary>
        /// Only called with a non-empty list. All Started gives Approving. None Started gives
        /// Rejected if any is Rejected, else Approved. A mix gives ApprovingAndRejected if any is
        /// Rejected, else ApprovingAndApproved. Example: Started plus Approved gives
        /// ApprovingAndApproved.
        /// </summary>
        private static PreapprovementProgress GetPreapprovementProgress(ICollection<PreapprovementSlot> slots)
        {
            if (slots.All(x => x.PreapprovementState == PreapprovementState.Started))
            {
                return PreapprovementProgress.Approving;
            }

            if (slots.All(x => x.PreapprovementState != PreapprovementState.Started))
            {
                if (!slots.Any(x => x.PreapprovementState == PreapprovementState.Rejected))
                {
                    return PreapprovementProgress.Approved;
                }

                return PreapprovementProgress.Rejected;
            }

            if (!slots.Any(x => x.PreapprovementState == PreapprovementState.Rejected))
            {
                return PreapprovementProgress.ApprovingAndApproved;
            }

            return PreapprovementProgress.ApprovingAndRejected;
        }

        /// <summary>
        /// Clears state and signature first through ResetPreservingDelegations, then drops all
        /// delegations as well.
        /// </summary>
        public static void Reset(this ApprovementSlot slot)
        {
            slot.ResetPreservingDelegations();
            slot.Delegations.Clear();
        }

        public static void ResetPreservingDelegations(this ApprovementSlot slot)
        {
            slot.ApprovementState = ApprovementState.NotStarted;
            // The scratch list is reached through the signature, so it is removed from the
            // document before the signature is cleared.
            if (slot.Signature != null)
            {
                if (slot.Signature.ScratchList != null)
                {
                    slot.Document.Scratches.Remove(slot.Signature.ScratchList);
                }

                slot.Signature = null;
            }
        }
        
        public static List<PreapprovementSlot> ApprovedPreapprovement(this ApprovementSlot self)
        {
            return self.Preapprovement.Where(x => x.PreapprovementState == PreapprovementState.Approved).ToList();
        }

        public static bool IsInnerApprovingPurpose(this ApprovementSlot self)
        {
            return self.Purpose == ApprovementPurpose.InnerEmployeeApproving ||
                   self.Purpose == ApprovementPurpose.InnerChiefApproving;
        }
        
        /// <summary>
        /// Walks the document type's workflow from this slot's own purpose onward and returns the
        /// slots of the first purpose that yields any. If the slot's purpose is not in the
        /// workflow, SkipWhile yields nothing and the list stays empty.
        /// </summary>
        public static List<ApprovementSlot> GetNextSlots(this ApprovementSlot slot)
        {
            var workflow = slot.Document.Type.ApprovementWorkflow;
            var next = new List<ApprovementSlot>();
            
            foreach (var purpose in workflow.SkipWhile(x => x != slot.Purpose))
            {
                switch (purpose)
                {
                    // This case has no purpose guard, so it always looks for inner employee slots
                    // with Order one above this slot's Order, whatever this slot's purpose.
                    case ApprovementPurpose.InnerEmployeeApproving:
                        slot.Document.GetInnerEmployeesApprovementSlots()
                            .Where(x => x.Order == slot.Order + 1)
                            .ForEach(next.Add);
                        break;
                    // Inner chief, ratification and receiver purposes are skipped while still at
                    // the slot's own purpose, so a slot never leads to its own stage of these
                    // kinds.
                    case ApprovementPurpose.InnerChiefApproving when slot.Purpose != purpose &&
                                                                     slot.Document.GetInnerChiefApprovementSlot() is { } innerChiefSlot:
                        next.Add(innerChiefSlot);
                        break;
                    case ApprovementPurpose.OuterApproving:
                        var outers = slot.Document.GetOuterApprovementSlots();

                        // Within the outer stage the next order follows. Entering it from an
                        // earlier purpose takes the lowest order present. Example: outer orders 2
                        // and 3 give the slots of order 2.
                        if (slot.Purpose == purpose)
                        {
                            outers.Where(x => x.Order == slot.Order + 1).ForEach(next.Add);
                        }
                        else if (outers.Any())
                        {
                            var minOrder = outers.Min(x => x.Order);
                            outers.Where(x => x.Order == minOrder).ForEach(next.Add);
                        }
                        break;
                    case ApprovementPurpose.Ratification when slot.Purpose != purpose &&
                                                              slot.Document.GetRatifierApprovementSlot() is { } ratifierSlot:
                        next.Add(ratifierSlot);
                        break;
                    // Every receiver slot is returned at once rather than by order.
                    case ApprovementPurpose.ReceiverApproving when slot.Purpose != purpose:
                        slot.Document.GetReceiverApprovementSlots().ForEach(next.Add);
                        break;
                }

                // Stops at the first purpose that produced slots, so later stages are left to
                // later calls.
                if (next.Any())
                {
                    break;
                }
            }

            return next;
        }

        /// <summary>
        /// Collects every slot reachable by repeated GetNextSlots. Each round feeds the previous
        /// round's results back in. The set drops slots reached twice, and the loop ends when a
        /// round yields no next slots.
        /// </summary>
        public static List<ApprovementSlot> GetAllNextSlots(this ApprovementSlot slot)
        {
            var nextSlots = slot.GetNextSlots().ToHashSet();
            var slots = nextSlots.ToList();

            while (slots.Any())
            {
                slots = slots.SelectMany(GetNextSlots).ToList();
                nextSlots.AddRange(slots);
            }

            return nextSlots.ToList();
        }
    }
}
