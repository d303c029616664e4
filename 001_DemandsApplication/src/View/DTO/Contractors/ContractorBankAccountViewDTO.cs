/*
 * A contractor's bank account: the bank's details and the account number.
 */
namespace Demands.Application.View.DTO.Contractors
{
    public sealed class ContractorBankAccountViewDTO : ViewDTO
    {
        public ContractorBankViewDTO Bank { get; set; }

        public string AccountNumber { get; set; }
    }
}
