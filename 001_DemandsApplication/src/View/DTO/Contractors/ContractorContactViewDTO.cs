/*
 * A single contractor contact as a free-form type and value string pair.
 */
namespace Demands.Application.View.DTO.Contractors
{
    public class ContractorContactViewDTO : ViewDTO
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }
}
