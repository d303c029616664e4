/*
 * Flattens one document into text fields for search results. The number is kept both as a string
 * and as an int, the creation date is a string, and departments, creator, responsibles, body and
 * action comments are carried as names and text.
 */
namespace Demands.Core.Data.DTO
{
    public class DocumentSearchItemDataDTO : EntityDataDTO
    {
        public string FullNumber { get; set; }
        public int Number { get; set; }
        public string CreationDateString { get; set; }
        public string Title { get; set; }
        public string ReceiverDepartmentsNames { get; set; }
        public string CreatorDepartmentName { get; set; }
        public string Body { get; set; }
        public string ActionComments { get; set; }
        public string CreatorFullName { get; set; }
        public string ResponsibleFullNames { get; set; }
        public Guid CreatorId { get; set; }
        public Guid CreatorDepartmentId { get; set; }
        /// <summary>
        /// ResponsibleIds, RreceiverDepartemntIds and SignerEmplyeeIds each hold ids in a single
        /// string rather than a Guid list.
        /// </summary>
        public string ResponsibleIds { get; set; }
        public string RreceiverDepartemntIds { get; set; }
        public string SignerEmplyeeIds { get; set; }
    }
}
