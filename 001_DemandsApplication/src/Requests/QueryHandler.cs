/*
 * A base handler for query requests that offers at most one prefilled draft query for each
 * profile.
 */
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Request;
using System;
using System.Collections.Generic;

namespace Demands.Application.Requests
{
    public class QueryHandler<TQuery>: RequestHandler<TQuery> where TQuery : IQueryDTO, new()
    {                
        /// <summary>
        /// Returns an empty array when CanExecute rejects the profile. Otherwise it returns a
        /// one-element array holding a new query that carries the profile's Id and has been passed
        /// through FillDraft.
        /// </summary>
        public virtual IReadOnlyCollection<TQuery> GetDrafts(Profile profile)
        {
            if (!CanExecute(profile))
            {
                return Array.Empty<TQuery>();
            }

            var draft = new TQuery()
            {
                ProfileId = profile.Id
            };

            FillDraft(draft, profile);

            return new[] { draft };            
        }

        /// <summary>
        /// Subclasses override this hook to set further draft fields; the base version leaves the
        /// draft unchanged.
        /// </summary>
        protected virtual void FillDraft(TQuery draft, Profile profile)
        {
        }
    }
}
