/*
 * Abstract base that carries an image URL and text, a title, a subtitle and an optional note plate
 * for derived detail views.
 */
namespace Demands.Services.OrgStructure.OrgStructureEditor.DTO
{
    public abstract class DetailsViewDTO
    {
        public string ImageUrl { get; set; }
        public string ImageText { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public PlateViewDTO NoteSticker { get; set; }
    }
}
