/*
 * Base for model entities: each instance gets a fresh random Guid when it is constructed, and the
 * public setter may replace it.
 */
using System;

namespace Demands.Core.Model
{
	public abstract class Entity : IReadOnlyEntity
	{
		public Guid Id { get; set; }

		protected Entity ()
		{
			Id = Guid.NewGuid ();
		}
	}
}
