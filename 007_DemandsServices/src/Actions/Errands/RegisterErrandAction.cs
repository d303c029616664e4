/*
 * Registers an errand. The base permission checks are extended so that only the author's
 * appointment may register it. Validate rejects an errand that has no implementation, has a task
 * without a title or text, has no title, or has an attachment with an invalid file name.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Actions.Documents;
using Demands.Services.Exceptions;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Errands
{
    public class RegisterErrandAction : RegisterErrandAction<Errand>
    {
    }

    public abstract class RegisterErrandAction<TErrand> : RegisterDocumentAction<TErrand> where TErrand : Errand, new()
    {
        protected override bool CanExecute(TErrand errand, Profile profile, IProfileContext context)
        {
            if (!base.CanExecute(errand, profile, context))
                return false;

            // Compares appointments, so another employee holding the author's appointment also
            // passes.
            return errand.AuthorProfile.Appointment == profile.Appointment;
        }

        protected override void Validate(TErrand errand, RegisterDocumentCommand args)
        {
            if (errand.Implementation.IsEmpty())
                throw new ValidationException("Укажите задачи");

            foreach (var impl in errand.Implementation)
            {
                // Slots with no task are skipped; only tasks that exist must have both a title and
                // a text.
                if (impl.Task != null && impl.Task.Title.IsNullOrWhiteSpace())
                    throw new ValidationException("Дозаполните задачи");

                if (impl.Task != null && impl.Task.Text.IsNullOrWhiteSpace())
                    throw new ValidationException("Дозаполните задачи");
            }

            if (errand.Title.IsNullOrWhiteSpace())
                throw new ValidationException("Введите краткое описание");
            if (errand.Attachments.Any(x => !x.IsFileNameValid()))
                throw new ValidationException("Название вложения отсутствует или задано некорректно");
        }
    }
}
