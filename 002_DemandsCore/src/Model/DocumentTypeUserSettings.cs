/*
 * Holds the discussion notification choice for one document type; a null value leaves it unset.
 */
using System;
using Demands.Core.Model.DocumentTypes;

namespace Demands.Core.Model;

public class DocumentTypeUserSettings : Entity
{
    public Guid DocumentTypeId { get; set; }
    public DiscussionNotificationBehavior? DiscussionNotificationBehavior { get; set; }
}
