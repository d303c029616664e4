/*
 * Plain data holder pairing an appointment with a purpose, an ordering position, and read-only
 * flags for the order and the entry.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core
{
    public class DocumentApprover
    {
        public Appointment Appointment { get; set; }
        public string Purpose { get; set; }
        public int Order { get; set; }
        public bool IsOrderReadOnly { get; set; }
        public bool IsReadOnly { get; set; }
    }
}
