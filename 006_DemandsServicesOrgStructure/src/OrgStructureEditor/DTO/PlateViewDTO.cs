/*
 * A small label with a title and a subtitle line.
 */
namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO
{
    public class PlateViewDTO
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
    }
}
