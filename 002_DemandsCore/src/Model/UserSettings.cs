/*
 * An employee's notification preferences: a general behavior, the document types with
 * notifications turned off, and per-type discussion settings. Both lists start empty.
 */
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using System.Collections.Generic;

namespace Demands.Core.Model
{
	public class UserSettings : Entity
	{
		public Employee Employee { get; set; }
		
		public NotificationBehavior NotificationBehavior { get; set; }
		
		public List<DocumentType> NotificationDisabledDocumentTypes { get; set; }
		public List<DocumentTypeUserSettings> DocumentTypeSettings { get; set; }

		public UserSettings()
		{
			NotificationDisabledDocumentTypes = new List<DocumentType>();
			DocumentTypeSettings = new List<DocumentTypeUserSettings>();
		}
	}
}
