/*
 * Models a contractor with its registration details, an address, contacts, representatives and
 * bank accounts. It supports value equality through Equals, which checks the scalar fields first,
 * then the address, and then each child list through ListEquals. Id and ModelId take no part in
 * equality.
 */
using Demands.Core.Model.Extensions;
using System;
using System.Collections.Generic;

namespace Demands.Core.Model.Contractors
{
    public class Contractor : Entity, IEquatable<Contractor>, ICatalogModel
    {
        /// <summary>
        /// The id is fixed at construction, and the three child lists start empty so the contractor
        /// is usable without null checks.
        /// </summary>
        public Contractor(Guid id)
        {
            Id = id;
            Contacts = new List<ContractorContact>();
            Representatives = new List<ContractorRepresentative>();
            BankAccounts = new List<ContractorBankAccount>();
        }

        public Guid? ModelId { get; set; }
        public string ShortName { get; set; }
        public string Name { get; set; }
        public string TaxpayerIdentificationNumber { get; set; }
        public string TaxRegistrationReasonCode { get; set; }
        public string PrimaryStateRegistrationNumber { get; set; }
        public ContractorAddress Address { get; set; }
        public List<ContractorContact> Contacts { get; set; }
        public List<ContractorRepresentative> Representatives { get; set; }
        public List<ContractorBankAccount> BankAccounts { get; set; }

        /// <summary>
        /// Returns false on the first field that differs, so the cheap string checks run before the
        /// list comparisons. For example, two contractors with different Ids but the same names,
        /// numbers, address and lists compare equal.
        /// </summary>
        public bool Equals(Contractor other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // String == is ordinal and case-sensitive, and two null strings count as equal.
            if (Name != other.Name)
                return false;

            if (ShortName != other.ShortName)
                return false;

            if (TaxpayerIdentificationNumber != other.TaxpayerIdentificationNumber)
                return false;

            if (TaxRegistrationReasonCode != other.TaxRegistrationReasonCode)
                return false;

            if (PrimaryStateRegistrationNumber != other.PrimaryStateRegistrationNumber)
                return false;

            // The comparison goes through Address when it is set, and two null addresses count as
            // equal.
            if (Address == null ? other.Address != null : !Address.Equals(other.Address))
                return false;

            if (!Contacts.ListEquals(other.Contacts))
                return false;

            if (!Representatives.ListEquals(other.Representatives))
                return false;

            if (!BankAccounts.ListEquals(other.BankAccounts))
                return false;

            return true;
        }
    }
}
