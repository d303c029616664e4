/*
 * Holds a bank's name, identifier code and correspondent account number, and compares banks field
 * by field.
 */
using System;

namespace Demands.Core.Model.Contractors
{
    public class ContractorBank : IEquatable<ContractorBank>
    {
        public string BankName { get; set; }
        public string BankIdentifierCode { get; set; }
        public string CorrespondentAccountNumber { get; set; }

        public bool Equals(ContractorBank other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // All three fields must match by ordinal, case-sensitive comparison, and null equals
            // null.
            return BankName == other.BankName && BankIdentifierCode == other.BankIdentifierCode &&
                CorrespondentAccountNumber == other.CorrespondentAccountNumber;
        }
    }
}
