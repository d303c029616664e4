/*
 * Marks appointments unavailable as ratifier of a document, based on the receivers in ReceiversIds
 * and one approvement configuration flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.Appointments
{
    public class DocumentRatifierAutocompleteQuery : AppointmentAutocompleteQuery
    {
        private readonly ApprovementConfiguration _config;

        public DocumentRatifierAutocompleteQuery(ApprovementConfiguration config)
        {
            _config = config;
            ReceiversIds = new List<Guid>();
        }

        public List<Guid> ReceiversIds { get; set; }
        protected override void SetUnavailable(ICollection<AutocompleteItem<Appointment>> items)
        {
            base.SetUnavailable(items);
            items.Where(x => x.Value == Profile.Appointment).ForEach(x => x.SetUnavailable("Нельзя назначить себя"));
            // Supervisors of the chosen receivers are fetched even when ReceiversIds is empty.
            // Only the reason text depends on that.
            var candidates = AppointmentService.GetSupervisors(ReceiversIds);

            if (ReceiversIds.IsEmpty())
            {
                items.Where(x => CanBeRatifier(candidates, x)).ForEach(x => x.SetUnavailable("Сперва укажите получателей"));
            }
            else
            {
                items.Where(x => CanBeRatifier(candidates, x)).ForEach(x => x.SetUnavailable("У утверждающего в подчинении должны быть все получатели"));
            }
        }

        /// <summary>
        /// A true result blocks the item: it is not a supervisor of the receivers, and either the
        /// flag is on or it is not CEO or deputy. For example, with the flag off, a CEO outside the
        /// candidates gives true &amp;&amp; false, so it stays available; with the flag on, it is
        /// blocked.
        /// </summary>
        private bool CanBeRatifier(List<Appointment> candidates, AutocompleteItem<Appointment> item)
        {
            return (!candidates.Contains(item.Value) && 
                    (_config.RatifierIsSupervisorOfReceivers || !item.Value.IsCEOOrDeputy()));
        }
    }
}
