/*
 * Preapprovement slot that adds its state and a comment to the base slot.
 */
using Demands.Core.Model.Signatures;
namespace Demands.Application.View.DTO.Signatures;
public class PreapprovementSlotViewDTO : BaseSignatureSlotViewDTO
{
    public PreapprovementState PreapprovementState { get; set; }
    public string Comment { get; set; }
}
