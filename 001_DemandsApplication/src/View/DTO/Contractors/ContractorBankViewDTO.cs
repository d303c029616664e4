/*
 * Bank details for a contractor account: name, identifier code and correspondent account number.
 */
namespace Demands.Application.View.DTO.Contractors
{
    public class ContractorBankViewDTO : ViewDTO
    {
        public string BankName { get; set; }

        public string BankIdentifierCode { get; set; }

        public string CorrespondentAccountNumber { get; set; }
    }
}
