/*
 * Base for value types that are compared by their parts: subclasses list those parts in
 * GetAtomicValues, and Equals, GetHashCode and the == and != operators are all built on that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Model;

public abstract class ValueObject
{
    protected abstract IEnumerable<object> GetAtomicValues();
    
    public override bool Equals(object obj)
    {
        // The runtime types must match exactly, so an instance of a derived class never equals a
        // base instance with the same values.
        if (obj == null || obj.GetType() != GetType())
        {
            return false;
        }

        var other = (ValueObject) obj;

        // Требуется для EF VO comparison
        IEnumerator<object> thisValues = GetAtomicValues().GetEnumerator();
        IEnumerator<object> otherValues = other.GetAtomicValues().GetEnumerator();
        while (thisValues.MoveNext() && otherValues.MoveNext())
        {
            // Exactly one side being null means the objects differ; both null counts as a match.
            if (thisValues.Current is null ^ otherValues.Current == null)
            {
                return false;
            }

            if (thisValues.Current != null && !thisValues.Current.Equals(otherValues.Current))
            {
                return false;
            }
        }

        return !thisValues.MoveNext() && !otherValues.MoveNext();
    }

    public override int GetHashCode()
    {
        // XORs the part hashes, using 0 for null. Equal parts cancel out, so a Period whose start
        // equals its finish hashes to 0. Aggregate has no seed here, so at least one part is
        // required.
        return GetAtomicValues()
            .Select(x => x != null ? x.GetHashCode() : 0)
            .Aggregate((x, y) => x ^ y);
    }

    public static bool operator ==(ValueObject value, ValueObject other)
    {
        // Nulls are handled first so that a null left operand never reaches Equals.
        if (value is null && other is null)
        {
            return true;
        }
    
        if (value is null || other is null)
        {
            return false;
        }
    
        return value.Equals(other);
    }

    public static bool operator !=(ValueObject value, ValueObject other)
    {
        return !(value == other);
    }
}
