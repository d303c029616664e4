/*
 * Before a multicast announcement goes to approvement, Validate checks the deadline year, the
 * receivers, the title and the text, and whether a missing inner chief is allowed. It then runs
 * the base check on active approvers. The first failing rule throws with its own message.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Actions.Documents;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Services.Actions.MulticastAnnouncements
{
    public class SendToApprovementMulticastAnnouncementAction : SendToApprovementDocumentAction
    {
        protected override void Validate(Document document, SendToApprovementDocumentCommand args)
        {
            var announcement = (MulticastAnnouncement)document;
            if (document.Deadline != null)
            {
                // Only a set deadline is checked. For example, DateTime.MinValue has year 1, which
                // is below 1990 and is rejected.
                if (document.Deadline.Value.Year < 1990)
                    throw new ValidationException("Выберите более поздний крайний срок");
            }
            if (announcement.ReceiversOrgUnits.IsEmpty())
                throw new ValidationException("Должен быть указан хотя бы 1 получатель");
            if (document.Title.IsNullOrWhiteSpace())
                throw new ValidationException("Введите тему");
            if (document.Text.IsNullOrWhiteSpace())
                throw new ValidationException("Введите текст");
            // A missing inner chief slot, or one without an owner, is accepted only when the
            // sender's appointment is a top manager.
            if (document.GetInnerChiefApprovementSlot()?.Owner == null && !args.Profile.Appointment.IsTopManager())
                throw new ValidationException(
                    "Не указывать внутреннего начальника в согласовании можно только, если автор состоит в топ менеджменте");

            base.ValidateIsActiveApprovers(document);
        }
    }
}
