/*
 * Summarizes a document as title, number, type id and custom fields. The constructor starts
 * CustomFields as an empty dictionary, so it is not null right after construction.
 */
namespace Demands.Core.Data.DTO
{
    public class DocumentInfoDataDTO : EntityDataDTO
    {
        public string Title { get; set; }
        public string Number { get; set; }
        public Guid TypeId { get; set; }
        public Dictionary<string, string> CustomFields { get; set; }

        public DocumentInfoDataDTO()
        {
            CustomFields = new Dictionary<string, string>();
        }
    }
}
