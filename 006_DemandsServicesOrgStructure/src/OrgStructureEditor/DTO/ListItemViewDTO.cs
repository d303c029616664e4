/*
 * A list entry with an image, a row of plates and the org item it shows.
 */
using System.Collections.Generic;

namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO
{
    public class ListItemViewDTO
    {
        public string ImageUrl { get; set; }
        public string ImageText { get; set; }
        public List<PlateViewDTO> PlateRow { get; set; }
        public OrgItemViewDTO OrgItem { get; set; }

        public ListItemViewDTO()
        {
            // PlateRow starts as an empty list, so callers can add plates without a null check.
            PlateRow = new List<PlateViewDTO>();
        }
    }
}
