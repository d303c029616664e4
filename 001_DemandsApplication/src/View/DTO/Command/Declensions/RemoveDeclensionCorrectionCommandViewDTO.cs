/*
 * Carries the identifier of the declension correction to remove.
 */
using System;

namespace Demands.Application.View.DTO.Command.Declensions
{
	public class RemoveDeclensionCorrectionCommandViewDTO : CommandViewDTO
	{
		public Guid DeclensionCorrectionId { get; set; }
	}
}
