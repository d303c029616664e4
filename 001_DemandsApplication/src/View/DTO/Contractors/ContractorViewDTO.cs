/*
 * Basic contractor data: id, names, registration codes, a new flag, and the address both as
 * structured parts and as a ready display string, plus contacts and representatives.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Contractors
{
    public class ContractorViewDTO : ViewDTO
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string ShortName { get; set; }

        public string TaxpayerIdentificationNumber { get; set; }

        public string TaxRegistrationReasonCode { get; set; }

        public string PrimaryStateRegistrationNumber { get; set; }

        public bool IsNew { get; set; }

        public ContractorAddressViewDTO Address { get; set; }

        public string AddressDisplayString { get; set; }

        /// <summary>
        /// Contacts and Representatives are not initialised and stay null until assigned.
        /// </summary>
        public List<ContractorContactViewDTO> Contacts { get; set; }

        public List<ContractorRepresentativeViewDTO> Representatives { get; set; }
    }
}
