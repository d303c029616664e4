/*
 * Detailed contractor DTO that adds bank accounts, starting as an empty list, to the basic
 * contractor fields.
 */
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Contractors
{
    public class ContractorDetailsViewDTO : ContractorViewDTO
    {
        public string TaxpayerIdentificationNumber { get; set; }

        public string TaxRegistrationReasonCode { get; set; }

        public string PrimaryStateRegistrationNumber { get; set; }

        public List<ContractorBankAccountViewDTO> BankAccounts { get; set; } = new();

    }
}
