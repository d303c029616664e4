/*
 * Sends a document to further appointments for acquaintance, creating one acquaintance slot per
 * target with the sender as creator, the command's comment and the current time.
 * GetApprovementSlot finds the approvement slot the sender acts under. It tries in turn the parent
 * of the sender's own acquaintance slot, an active approvement slot they belong to, the parent of
 * an active slot's preapprovement they belong to, and the parent of an implementation slot.
 * FillBlank stores that slot and Validate rejects any other non-null slot. Validate also fails
 * when GetAppointmentsToAcquaint yields no targets.
 */
using Demands.Common;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Services.Actions.Documents
{
    public class SendToAcquaintanceDocumentAction : DocumentAction<SendToAcquaintanceDocumentCommand>, ISendToAcquaintanceDocumentAction
    {
        protected override void Execute(SendToAcquaintanceDocumentCommand args)
        {
            var startedAcquaintanceSlots = GetAppointmentsToAcquaint(args)
                .Select(x =>
                {
                    var slot = args.Document.AddAcquaintanceSlot(x, args.Profile.Appointment);
                    // Each new slot is linked to the command's approvement slot, which is null
                    // when the sender matched none of the searches.
                    slot.ParentSlot = args.Slot;
                    slot.Comment = args.Comment;
                    slot.StartDate = SystemTime.Now;
                    return slot;
                })
                .ToList();

            args.StartedAcquaintanceSlots = startedAcquaintanceSlots;
        }

        protected override void Validate(SendToAcquaintanceDocumentCommand args)
        {
            var document = args.Document;
            var profile = args.Profile;

            if (args.Slot is not null && args.Slot != GetApprovementSlot(document, profile))
            {
                throw new ValidationException();
            }

            if (GetAppointmentsToAcquaint(args).IsEmpty())
            {
                throw new ValidationException();
            }
        }

        protected override void FillBlank(SendToAcquaintanceDocumentCommand command)
        {
            command.Slot = GetApprovementSlot(command.Document, command.Profile);
        }

        private AcquaintanceSlot GetAcquaintanceSlot(Document document, Profile profile)
        {
            return document.Acquaintance.FirstOrDefault(x => x.Owner == profile.Appointment);
        }

        private ApprovementSlot GetApprovementSlot(Document document, Profile profile)
        {
            var acquaintanceSlot = GetAcquaintanceSlot(document, profile);
            if (acquaintanceSlot is not null)
            {
                return acquaintanceSlot.ParentSlot;
            }

            var approvementSlot = document.Approvement
                .Where(x => x.ApprovementState != default)
                .FirstOrDefault(x => x.HasMember(profile.Appointment));
            if (approvementSlot is not null)
            {
                return approvementSlot;
            }

            var preapprovementSlot = document.Approvement
                .Where(x => x.ApprovementState != default)
                .SelectMany(x => x.Preapprovement)
                .FirstOrDefault(x => x.HasMember(profile.Appointment));
            if (preapprovementSlot is not null)
            {
                return preapprovementSlot.ApprovementSlot;
            }

            var implementationSlot = document.Implementation
                .FirstOrDefault(x => x.HasMember(profile.Appointment));
            if (implementationSlot is not null)
            {
                return implementationSlot.ParentSlot;
            }

            return null;
        }

        public List<Appointment> GetAppointmentsToAcquaint(SendToAcquaintanceDocumentCommand args)
        {
            var existingAcquaintanceAppointments = args.Document.Acquaintance.Select(x => x.Owner).ToList();
            // A non-blank comment plus at least one already-acquainted target sends to the whole
            // list as given, repeats included. Otherwise already-acquainted appointments are
            // dropped and repeats collapsed. For example, with targets [A, B] and A already
            // acquainted, a comment sends to both, and no comment sends only to B.
            var appointmentsToAcquaint = !args.Comment.IsNullOrWhiteSpace() && args.AcquaintanceAppointments.Any(x => existingAcquaintanceAppointments.Contains(x))
                ? args.AcquaintanceAppointments
                : args.AcquaintanceAppointments.Except(existingAcquaintanceAppointments).Distinct().ToList();
            // The sender's own appointments are always removed, so nobody sends a document to
            // themself.
            return appointmentsToAcquaint.Except(args.Profile.Employee.Appointments).ToList();
        }
    }
}
