/*
 * A person representing a contractor: name parts, post, an optional gender, and a contact list
 * that is not initialised and may be null.
 */
using Demands.Core.Model.Organization;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Contractors
{
    public class ContractorRepresentativeViewDTO : ViewDTO
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }

        public string Post { get; set; }

        public Gender? Gender { get; set; }

        public List<ContractorContactViewDTO> Contacts { get; set; }
    }
}
