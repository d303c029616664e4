/*
 * Search request made of tokens plus optional paging; Skip and Count stay null when not given.
 */
using Demands.Application.View.DTO.Search;

namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO
{
public class OrgStructureSearchOptionsViewDTO
    {
        public TokenViewDTO[] Tokens { get; set; }
        public int? Skip { get; set; }
        public int? Count { get; set; }
    }
}
