/*
 * Holds an attachment description's identifiers, name, description text, security classification
 * number and its numbering mode for display.
 */
using System;
using Demands.Application.View.DTO;

namespace Demands.Application.View;

public class AttachmentDescriptionViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    
    public Guid? AttachmentId { get; set; }
    
    public string? Name { get; set; }
    
    public string? Description { get; set; }
    
    public string? SecurityClassificationNumber { get; set; }
    
    public EnumValueViewDTO? SecurityClassificationNumberingMode { get; set; }
}
