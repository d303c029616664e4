/*
 * Holds one employee's discussion notification choice for one document; a null behavior leaves the
 * choice unset.
 */
using System;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

public class DocumentNotificationSettings : Entity
{
    public Guid DocumentId { get; set; }
    public DiscussionNotificationBehavior? DiscussionNotificationBehavior { get; set; }
    public Employee Employee { get; set; }
}
