/*
 * Asynchronous search contract for the org structure editor: one call returns grouped token
 * suggestions, the other returns matching tree items.
 */
using Demands.Application.View.DTO.Search;
using Demands.Services.OrgStructure.OrgStructureEditor.DTO;

namespace Demands.Services.OrgStructure.OrgStructureEditor;

public interface IOrgStructureSearchViewService
{
	Task<List<TokenGroupViewDTO>> SearchTokens(TokenSearchOptionsViewDTO searchOptions);
	Task<List<TreeItemViewDTO>> Search(OrgStructureSearchOptionsViewDTO searchOptions);
}
