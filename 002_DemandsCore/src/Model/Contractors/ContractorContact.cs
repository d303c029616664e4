/*
 * Holds an immutable contact as a type and value pair, with the type normalised to lower case at
 * construction.
 */
using System;

namespace Demands.Core.Model.Contractors
{
    public class ContractorContact : Entity, IEquatable<ContractorContact>
    {
        public ContractorContact(string type, string value)
        {
            // ToLowerInvariant makes Type comparisons case-insensitive: "Email" and "EMAIL" are
            // both stored as "email". A null type throws here.
            Type = type.ToLowerInvariant();
            Value = value;
        }

        public string Type { get; }
        public string Value { get; }

        /// <summary>
        /// Тип регистронезависимый.
        /// Значение регистрозависимое.
        /// </summary>
        public bool Equals(ContractorContact other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Type == other.Type && Value == other.Value;
        }

        public override string ToString()
        {
            // Formats the contact as type, colon, value, for example "email:x".
            return $"{Type}:{Value}";
        }
    }
}
