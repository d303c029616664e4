/*
 * Builds at most one draft command for a profile: empty when CanExecute refuses the profile,
 * otherwise a new command bound to the profile id and completed by the FillDraft hook.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Request;

namespace Demands.Application.Requests
{
	public class CommandHandler<TCommand>
		: RequestHandler<TCommand>
		where TCommand : ICommandDTO, new()
	{
		public virtual IReadOnlyCollection<TCommand> GetDrafts(Profile profile)
		{
			if (!CanExecute(profile))
				return Array.Empty<TCommand>();

			var draft = new TCommand
			{
				ProfileId = profile.Id
			};

			FillDraft(draft, profile);

			return new[] { draft };
		}

		protected virtual void FillDraft(TCommand draft, Profile profile)
		{
		}
	}
}
