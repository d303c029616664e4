using System;

namespace Demands.Core.Model.Contractors
{
    public sealed class ContractorBankAccount : IEquatable<ContractorBankAccount>
    {
        public ContractorBank Bank { get; set; }
        public string AccountNumber { get; set; }

        /// <summary>
        /// A bank account is equal to another when the bank and the account number both match.
        /// </summary>
        public bool Equals(ContractorBankAccount other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Two null banks count as equal, as two null addresses do for a contractor.
            return (Bank == null ? other.Bank == null : Bank.Equals(other.Bank)) && AccountNumber == other.AccountNumber;
        }
    }
}
