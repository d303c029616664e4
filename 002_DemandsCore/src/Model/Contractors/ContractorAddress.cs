/*
 * Holds the parts of a postal address. Both equality and ToString go through the ToDisplayString
 * extension.
 */
using Demands.Core.Model.Extensions;
using System;

namespace Demands.Core.Model.Contractors
{
    public class ContractorAddress : Entity, IEquatable<ContractorAddress>
    {
        public string Country { get; set; }
        public string Region { get; set; }
        public string Locality { get; set; }
        public string Street { get; set; }
        public string House { get; set; }
        public string ZipCode { get; set; }

        public bool Equals(ContractorAddress other)
        {
            // Addresses are equal when their display strings match. A field counts only as far as
            // ToDisplayString reflects it.
            return this.ToDisplayString() == other.ToDisplayString();
        }

        public override string ToString()
        {
            return this.ToDisplayString();
        }
    }
}
