/*
 * Wraps an entity under an id chosen by the caller, which replaces the Guid the base constructor
 * generated. Equality and the hash use only that id, so two holders with the same id are equal
 * even when their values differ.
 */
using System;

namespace Demands.Core.Model
{
	public class Holder : Entity
    {
        public Entity Value { get; }

        public Holder(Guid id, Entity value)
        {
            this.Id = id;
            Value = value;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Holder)) return false;

            var holder = (Holder) obj;

            return this.Id.Equals(holder.Id);
        }

        public override int GetHashCode() => this.Id.GetHashCode();

        public override string ToString() => this.Value.ToString();
    }
}
