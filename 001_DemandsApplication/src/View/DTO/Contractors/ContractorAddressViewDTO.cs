/*
 * Structured contractor address, held as separate string parts from country down to house, plus a
 * zip code.
 */
namespace Demands.Application.View.DTO.Contractors
{
    public class ContractorAddressViewDTO : ViewDTO
    {
        public string Country { get; set; }

        public string Region { get; set; }

        public string Locality { get; set; }

        public string Street { get; set; }

        public string House { get; set; }

        public string ZipCode { get; set; }
    }
}
