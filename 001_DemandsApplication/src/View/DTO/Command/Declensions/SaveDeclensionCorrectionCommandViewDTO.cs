/*
 * Carries the declension correction data submitted for saving.
 */
namespace Demands.Application.View.DTO.Command.Declensions
{
	public class SaveDeclensionCorrectionCommandViewDTO : CommandViewDTO
	{
		public DeclensionCorrectionViewDTO DeclensionCorrection { get; set; }
	}
}
